using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Fenrolix.Extensions;
using Fenrolix.FormStates;
using Fenrolix.Helpers;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// Holds the fourth leg of a multi-leg request: typed text (Tmp), the committed value, the
    /// chosen airport id and departure date; Flight4Enabled gates whether the leg is validated at
    /// all.
    /// </summary>
    public abstract class FormFlight4ViewModel : FormFlight5ViewModel
    {
        private bool _flight4Enabled;
        private string _formFlyingTo4;
        private string _formFlyingTo4Tmp;
        private string _formFlyingFrom4;
        private string _formFlyingFrom4Tmp;
        private int? _formIdFlyingFrom4Airport;
        private int? _formIdFlyingTo4Airport;
        private DateTime _formFlight4DepartureDate;
        private ICommand _clearFlyingFrom4Command;
        private ICommand _clearFlyingTo4Command;

        /// <summary>
        /// Shows Form Fligth 4
        /// </summary>
        public bool Flight4Enabled
        {
            get => _flight4Enabled;
            set
            {
                SetProperty (ref _flight4Enabled, value);

                //Clear tmp values if it's not restoring app state
                if (!RestoringFromState)
                {
                    // Switching the leg on or off discards typed and auto-filled text so a stale
                    // entry never reappears; during a restore the saved text must survive, hence
                    // the RestoringFromState guard.
                    FormFlyingFrom4AutoFilledFormatted = FormFlyingFrom4Tmp = FormFlyingTo4AutoFilledFormatted = FormFlyingTo4Tmp = string.Empty;
                }

                ChangeBottomMenuButtonsState ();
            }
        }

        /// <summary>
        /// Calls function to clear form flying from 4 temp value
        /// </summary>
        public ICommand ClearFlyingFrom4Command => _clearFlyingFrom4Command ?? (_clearFlyingFrom4Command = new MvxCommand (ClearFliyngFrom4Execute));

        /// <summary>
        /// Calls function to clear form flying to 4 temp value
        /// </summary>
        public ICommand ClearFlyingTo4Command => _clearFlyingTo4Command ?? (_clearFlyingTo4Command = new MvxCommand(ClearFlyingTo4Execute));

        /// <summary>
        /// Temporary holds the user inputted Flight From value
        /// </summary>
        public string FormFlyingFrom4Tmp
        {
            get => _formFlyingFrom4Tmp;
            set => SetProperty (ref _formFlyingFrom4Tmp, value);
        }

        /// <summary>
        /// Temporary holds the user inputted Flight To value
        /// </summary>
        public string FormFlyingTo4Tmp
        {
            get => _formFlyingTo4Tmp;
            set => SetProperty (ref _formFlyingTo4Tmp, value);
        }

        /// <summary>
        /// Holds the user inputted Flight From value
        /// </summary>
        public string FormFlyingFrom4
        {
            get => _formFlyingFrom4;
            set => SetProperty (ref _formFlyingFrom4, value);
        }

        /// <summary>
        /// Holds the id of Airport that reached from user inputted Flight From value
        /// </summary>
        public int? FormIdFlyingFrom4Airport
        {
            get => _formIdFlyingFrom4Airport;
            set => SetProperty (ref _formIdFlyingFrom4Airport, value);
        }

        /// <summary>
        /// Holds the user inputted Flight To value
        /// </summary>
        public string FormFlyingTo4
        {
            get => _formFlyingTo4;
            set => SetProperty (ref _formFlyingTo4, value);
        }

        /// <summary>
        /// Holds the id of Airport that reached from user inputted Flight To value
        /// </summary>
        public int? FormIdFlyingTo4Airport
        {
            get => _formIdFlyingTo4Airport;
            set => SetProperty (ref _formIdFlyingTo4Airport, value);
        }

        /// <summary>
        /// Holds the value in string format after auto-filling fourth flight from input field (city name - airport code)
        /// </summary>
        public string FormFlyingFrom4AutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        /// Holds the value in IATA code format after auto-filling fourth flight to input field (airport code)
        /// </summary>
        public string FormFlyingTo4AutoFilledCode { get; set; } = string.Empty;

        /// <summary>
        /// Holds the value in string format after auto-filling fourth flight to input field (city name - airport code)
        /// </summary>
        public string FormFlyingTo4AutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        /// Holds the date of the flight departure
        /// </summary>
        public DateTime FormFlight4DepartureDate
        {
            get => _formFlight4DepartureDate;
            set => SetProperty (ref _formFlight4DepartureDate, value);
        }

        protected FormFlight4ViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);
            switch (args.PropertyName)
            {
                // Tmp edits first sync into the committed value and then refresh the bottom
                // buttons, so the button state sees the updated value.
                case nameof(FormFlyingFrom4Tmp):
                    AfterSetFormFlyingFrom4Tmp ();
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormFlyingTo4Tmp):
                    AfterSetFormFlyingTo4Tmp ();
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormFlyingFrom4):
                    ChangeBottomMenuButtonsState ();
                    break;
                case nameof(FormFlyingTo4):
                    ChangeBottomMenuButtonsState ();
                    break;
            }
        }

        /// <summary>
        /// Updates FormFlyingFrom4 from FormFlyingFrom4Tmp unless it holds the auto-filled value
        /// </summary>
        private void AfterSetFormFlyingFrom4Tmp()
        {
            if (string.IsNullOrEmpty (FormFlyingFrom4Tmp))
            {
                //Clear text for autocompletion if field has been cleared
                Task.Run (async () => {await Task.Delay (TmpDelay); FormFlyingFrom4AutoFilledFormatted = string.Empty;});
            }
            // Text equal to the auto-filled label came from picking a suggestion, so the committed
            // value and airport id set by that pick are kept; an empty string never matches here,
            // so clearing the field always falls through.
            if (FormFlyingFrom4Tmp == FormFlyingFrom4AutoFilledFormatted && !string.IsNullOrEmpty (FormFlyingFrom4Tmp))
            {
                return;
            }

            // Free-typed text no longer refers to a chosen airport, so the id is dropped before
            // the text is committed.
            FormIdFlyingFrom4Airport = null;
            FormFlyingFrom4 = FormFlyingFrom4Tmp;
        }

        /// <summary>
        /// Updates FormFlyingTo4 from FormFlyingTo4Tmp unless it holds the auto-filled value
        /// </summary>
        private void AfterSetFormFlyingTo4Tmp()
        {
            if (string.IsNullOrEmpty (FormFlyingTo4Tmp))
            {
                //Clear text for autocompletion if field has been cleared
                Task.Run (async () => { await Task.Delay (TmpDelay); FormFlyingTo4AutoFilledFormatted = string.Empty; });
            }
            if (FormFlyingTo4Tmp == FormFlyingTo4AutoFilledFormatted && !string.IsNullOrEmpty (FormFlyingTo4Tmp))
            {
                return;
            }

            FormIdFlyingTo4Airport = null;
            FormFlyingTo4 = FormFlyingTo4Tmp;
        }

        /// <summary>
        /// Restores application state
        /// </summary>
        /// <param name="state"></param>
        protected void RestoreFlight4State(FormFlightViewModelState state)
        {
            if (state == null)
                return;

            // Assigned first so its setter, which checks RestoringFromState, runs before the
            // fields it could otherwise clear are restored.
            Flight4Enabled = state.Flight4Enabled;

            // Each Tmp setter fires AfterSet, which nulls the airport id and copies Tmp over the
            // committed value; the committed value, id and auto-fill label are therefore assigned
            // after it to overwrite those side effects. Keep this order.
            FormFlyingFrom4Tmp = state.FormFlyingFrom4Temp;
            FormFlyingFrom4 = state.FormFlyingFrom4;
            FormIdFlyingFrom4Airport = state.FormIdFlyingFrom4Airport;
            FormFlyingFrom4AutoFilledFormatted = state.FormFlyingFrom4AutoFilledFormatted;

            FormFlyingTo4Tmp = state.FormFlyingTo4Temp;
            FormFlyingTo4 = state.FormFlyingTo4;
            FormIdFlyingTo4Airport = state.FormIdFlyingTo4Airport;
            FormFlyingTo4AutoFilledFormatted = state.FormFlyingTo4AutoFilledFormatted;

            FormFlight4DepartureDate = state.FormFlight4DepartureDate;
        }

        /// <summary>
        /// Clears FormFlyingFrom4Tmp value
        /// </summary>
        private void ClearFliyngFrom4Execute() => FormFlyingFrom4Tmp = string.Empty;

        /// <summary>
        /// Clears FormFlyingTo4Tmp and FormFlyingTo4AutoFilledCode values
        /// </summary>
        private void ClearFlyingTo4Execute()
        {
            FormFlyingTo4Tmp = string.Empty;
            // Only the destination side has an auto-filled code to reset; the origin has no
            // matching property.
            FormFlyingTo4AutoFilledCode = string.Empty;
        }

        /// <summary>
        /// Checks form flyinig from 4
        /// </summary>
        /// <returns></returns>
        protected bool CheckFormFlyingFrom4() => !string.IsNullOrEmpty (FormFlyingFrom4) &&
                                                 !(FormFlyingFrom4.Length < 3);

        /// <summary>
        /// Check form flying to 4
        /// </summary>
        /// <returns></returns>
        protected bool CheckFormFlyingTo4() => !string.IsNullOrEmpty(FormFlyingTo4) &&
                                               !(FormFlyingTo4.Length < 3);

        /// <summary>
        /// Checks if input for FormFlyingFrom4 and FormFlyingTo4 fields from 4th flight segment is valid
        /// </summary>
        /// <returns></returns>
        protected bool CheckFlight4FromTo() => !Flight4Enabled || (CheckFormFlyingFrom4() && CheckFormFlyingTo4() && !FormFlyingTo4.EqualsCaseInsensitive(FormFlyingFrom4) && !FormFlyingTo4Tmp.EqualsCaseInsensitive(FormFlyingFrom4Tmp));

        /// <summary>
        /// Checks if input from critical filds related to 4th flight segment is valid
        /// </summary>
        /// <returns></returns>
        public string CheckFlight4Fields()
        {
            //Set form value from autofilling if only tmp is set
            if (string.IsNullOrEmpty(FormFlyingFrom4) && !string.IsNullOrEmpty(FormFlyingFrom4Tmp))
            {
                // Falls back to the typed text when nothing was committed, e.g. the user typed but
                // the value was never copied over; this assignment raises change notifications
                // during validation.
                FormFlyingFrom4 = FormFlyingFrom4Tmp;
            }
            if (string.IsNullOrEmpty(FormFlyingFrom4))
            {
                return "Fourth Flight From must be set";
            }
            if (FormFlyingFrom4.Length < 3)
            {
                return "Fourth Flight From must be at least 3 characters in length";
            }

            //Set form value from autofilling if only tmp is set
            if (string.IsNullOrEmpty(FormFlyingTo4) && !string.IsNullOrEmpty(FormFlyingTo4Tmp))
            {
                FormFlyingTo4 = FormFlyingTo4Tmp;
            }
            if (string.IsNullOrEmpty(FormFlyingTo4))
            {
                return "Fourth Flight To must be set";
            }
            if (FormFlyingTo4.Length < 3)
            {
                return "Fourth Flight To must be at least 3 characters in length";
            }
            // Committed values may match even when the typed labels differ, or the reverse, so
            // both pairs are compared.
            if(FormFlyingTo4.EqualsCaseInsensitive(FormFlyingFrom4) || FormFlyingTo4Tmp.EqualsCaseInsensitive(FormFlyingFrom4Tmp))
            {
                return "Fourth Flight From and To must be different";
            }
            // The date is checked last, so a place error is reported before a date error.
            if (DateTimeHelper.DateInThePast(FormFlight4DepartureDate))
            {
                return "Fourth Flight departure date can't be in the past";
            }
            return string.Empty;
        }
    }
}
