/*
 * Toggles the flags in DeveloperOptions and supplies SafeCommand. SafeCommand is an ICommand that
 * always reports itself executable and logs any exception from its action through Logger instead
 * of letting it propagate.
 */
using System.Windows.Input;
using System;

namespace Fenrolix.Helpers
{
    /// <summary>
    /// The hidden developer switches.
    /// </summary>
    public static class DeveloperHelper
    {
        public static void ChangeDeveloperMode()
        {
            // Each call inverts the static flag, so two calls restore it.
            DeveloperOptions.DEVELOPER_MODE = !DeveloperOptions.DEVELOPER_MODE;
        }

        public static void ChangeProductionMode()
        {
            DeveloperOptions.PRODUCTION = !DeveloperOptions.PRODUCTION;
        }
    }

    /// <summary>
    /// A command whose failure is logged instead of reaching the view.
    /// </summary>
    public class SafeCommand : ICommand
    {
        private readonly Action _execute;

        public SafeCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            try
            {
                _execute();
            }
            catch (Exception ex)
            {
                // The exception stops here, so whoever runs the command sees a normal return.
                Logger.LogError(ex, nameof(SafeCommand));
            }
        }
    }
}
