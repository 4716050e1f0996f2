/*
 * Contract for showing alerts, cancelable or not, with an optional callback, title and button
 * text, plus an awaitable native dialog and debug logging.
 */
using System;
using System.Threading.Tasks;

namespace Fenrolix.Interfaces
{
    public interface IUserInteraction
    {

        void Alert(string message);

        void AlertNotCancelable(string message);

        void Alert(string message, Action done, string title, string okButton);

        Task<bool> DisplayNativeAlert(string title, string message, string buttonOk, string buttonCancel);

        void LogDebug(string tag, string message);

    }
}
