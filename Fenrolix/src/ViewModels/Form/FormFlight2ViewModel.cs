using Fenrolix.Helpers;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Fenrolix.Extensions;

namespace Fenrolix.ViewModels.Form
{
    using FormStates;

    /// <summary>
    /// Leg 2 is optional: while Flight2Enabled is false, CheckFlight2FromTo passes without looking
    /// at any field.
    /// </summary>
    public abstract class FormFlight2ViewModel : FormFlight3ViewModel
    {
        private ICommand _clearFlyingFrom2Command;

        private ICommand _clearFlyingTo2Command;

        private bool _flight2Enabled;

        private DateTime _formFlight2DepartureDate;

        private string _formFlyingFrom2;

        private string _formFlyingFrom2Tmp;

        private string _formFlyingTo2;

        private string _formFlyingTo2Tmp;

        private int? _formIdFlyingFrom2Airport;

        private int? _formIdFlyingTo2Airport;

        /// <summary>
        ///     Property channel for Flight2Enabled property.
        /// </summary>
        public bool Flight2Enabled
        {
            get { return _flight2Enabled; }

            set
            {
                // SetProperty can skip the change notification, but the Tmp fields are still
                // cleared even when the value did not change.
                SetProperty(ref _flight2Enabled, value);

                if (!RestoringFromState)
                {
                    // Toggling leg 2 wipes both boxes, which through OnPropertyChanged also nulls
                    // both airport ids and empties FormFlyingFrom2 and FormFlyingTo2. During
                    // restore the wipe is skipped so the saved text survives.
                    FormFlyingFrom2Tmp = FormFlyingTo2Tmp = string.Empty;
                }

                ChangeBottomMenuButtonsState();
            }
        }

        /// <summary>
        ///     Auto filled airport code for departure city.
        /// </summary>
        public string FormFlyingFrom2AutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport code for arrival city.
        /// </summary>
        public string FormFlyingTo2AutoFilledCode { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport name for arrival city.
        /// </summary>
        public string FormFlyingTo2AutoFilledFormatted { get; set; } = string.Empty;

       

        /// <summary>
        ///     Property channel for ClearFlyingFrom2Command command.
        /// </summary>
        public ICommand ClearFlyingFrom2Command
        {
            // The command is built on first read and cached, so every binding shares one instance.
            get { return _clearFlyingFrom2Command ?? (_clearFlyingFrom2Command = new MvxCommand(ClearFliyngFrom2Execute)); }
        }

        /// <summary>
        ///     Property channel for ClearFlyingTo2Command command.
        /// </summary>
        public ICommand ClearFlyingTo2Command
        {
            get { return _clearFlyingTo2Command ?? (_clearFlyingTo2Command = new MvxCommand(ClearFlyingTo2Execute)); }
        }

        /// <summary>
        ///     Property channel for FormFlyingFrom2Tmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFrom2Tmp is a bound property that is controlled by user via
        ///         view for temporarily select from a list of possible airports.
        ///         When user does this, FormFlyingFrom2 gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingFrom2Tmp
        {
            get { return _formFlyingFrom2Tmp; }
            set { SetProperty(ref _formFlyingFrom2Tmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingTo2Tmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingTo2Tmp is a bound property that is controlled by user via
        ///         view for temporarily selecting from a list of possible airports.
        ///         When user does this, FormFlyingTo2 gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingTo2Tmp
        {
            get { return _formFlyingTo2Tmp; }
            set { SetProperty(ref _formFlyingTo2Tmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingFrom2 property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFrom2 value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingFrom2
        {
            get { return _formFlyingFrom2; }
            set { SetProperty(ref _formFlyingFrom2, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingFrom2Airport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingFrom2Airport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingFrom2Airport
        {
            get { return _formIdFlyingFrom2Airport; }
            set { SetProperty(ref _formIdFlyingFrom2Airport, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingTo2 property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingTo2 value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingTo2
        {
            get { return _formFlyingTo2; }
            set { SetProperty(ref _formFlyingTo2, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingTo2Airport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingTo2Airport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingTo2Airport
        {
            get { return _formIdFlyingTo2Airport; }
            set { SetProperty(ref _formIdFlyingTo2Airport, value); }
        }

        /// <summary>
        ///     Property channel for FormFlight2DepartureDate property.
        /// </summary>
        public DateTime FormFlight2DepartureDate
        {
            get { return _formFlight2DepartureDate; }
            set { SetProperty(ref _formFlight2DepartureDate, value); }
        }

        /// <summary>
        ///     Handler for PropertyChange for Form View Model.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="args">
        ///     The <see cref="PropertyChangedEventArgs" />.
        /// </param>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);

            switch (args.PropertyName)
            {
                case "FormFlyingFrom2":
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingFrom2Tmp":
                    // Unlike leg 1, leg 2 writes nothing to PluginsValues, so its entries are not
                    // kept for input history.
                    AfterSetFormFlyingFrom2Tmp();
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingTo2":
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingTo2Tmp":
                    AfterSetFormFlyingTo2Tmp();
                    ChangeBottomMenuButtonsState();
                    break;
            }
        }

        /// <summary>
        ///     Sets state after setting FormFlyingFrom2Tmp property.
        /// </summary>
        private void AfterSetFormFlyingFrom2Tmp()
        {
            //If FormFlyingFrom2Tmp is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingFrom2Tmp))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    FormFlyingFrom2AutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingFrom2Tmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingFrom2Airport for sending it to businnes logic layer
            if (FormFlyingFrom2Tmp == FormFlyingFrom2AutoFilledFormatted && !string.IsNullOrEmpty(_formFlyingFrom2Tmp))
            {
                // This condition holds when the view writes the selected suggestion back into the
                // box. Returning here keeps the chosen airport id.
                return;
            }

            //else, user is typing and FormFlyingFrom2 is not the same as it was at the beggining
            //so clear the FormIdFlyingFrom2Airport to activate auto fill feature
            FormIdFlyingFrom2Airport = null;
            // Setting the id to null before copying the text means any typed change drops the
            // previously chosen airport.
            FormFlyingFrom2 = FormFlyingFrom2Tmp;
        }

        private void AfterSetFormFlyingTo2Tmp()
        {
            //If FormFlyingTo2Tmp is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingTo2Tmp))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    // This runs 250 ms later on a pool thread without raising PropertyChanged, so
                    // it may clear a suggestion that arrived in the meantime.
                    FormFlyingTo2AutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingTo2Tmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingTo2Airport for sending it to businnes logic layer
            if (FormFlyingTo2Tmp == FormFlyingTo2AutoFilledFormatted && !string.IsNullOrEmpty(FormFlyingTo2Tmp))
            {
                return;
            }

            //else, user is typing and FormFlyingTo2 is not the same as it was at the beggining
            //so clear the FormIdFlyingTo2Airport to activate auto fill feature
            FormIdFlyingTo2Airport = null;
            FormFlyingTo2 = FormFlyingTo2Tmp;
        }

        /// <summary>
        ///     <para>
        ///         Sets state after navigate back from it.
        ///     </para>
        /// </summary>
        /// <param name="state">
        ///     The <see cref="FormFlightViewModelState" />.
        /// </param>
        protected void RestoreFlight2State(FormFlightViewModelState state)
        {
            if (state == null)
            {
                return;
            }

            // Order matters here. Flight2Enabled goes first, and its setter skips the wipe only
            // while RestoringFromState is set.
            Flight2Enabled = state.Flight2Enabled;
            // Setting Tmp fires AfterSet, which nulls the id and copies the text into
            // FormFlyingFrom2. The next lines put the saved id and final value back on top of
            // that.
            FormFlyingFrom2Tmp = state.FormFlyingFrom2Temp;
            FormIdFlyingFrom2Airport = state.FormIdFlyingFrom2Airport;
            FormFlyingFrom2 = state.FormFlyingFrom2;
            // The auto filled text is restored after the id. An earlier Tmp check against the old
            // auto filled value may already have cleared the id, and the id is then written again.
            FormFlyingFrom2AutoFilledFormatted = state.FormFlyingFrom2AutoFilledFormatted;
            FormFlyingTo2Tmp = state.FormFlyingTo2Temp;
            FormFlyingTo2 = state.FormFlyingTo2;
            FormIdFlyingTo2Airport = state.FormIdFlyingTo2Airport;
            FormFlyingTo2AutoFilledFormatted = state.FormFlyingTo2AutoFilledFormatted;
            FormFlight2DepartureDate = state.FormFlight2DepartureDate;
        }

        /// <summary>
        ///     ClearFlyingFrom2Command execuction handler.
        /// </summary>
        private void ClearFliyngFrom2Execute()
        {
            FormFlyingFrom2Tmp = string.Empty;
        }

        /// <summary>
        ///     ClearFlyingTo2Command execuction handler.
        /// </summary>
        private void ClearFlyingTo2Execute()
        {
            FormFlyingTo2Tmp = string.Empty;
            // Only the arrival clear also resets the auto filled code.
            FormFlyingTo2AutoFilledCode = string.Empty;
        }

        /// <summary>
        ///     Flag that verifies the validity of a departure city input field.
        /// </summary>
        protected bool CheckFormFlyingFrom2()
        {
            return !string.IsNullOrEmpty(FormFlyingFrom2)
                   && FormFlyingFrom2.Length >= 3;
        }

        /// <summary>
        ///     Flag that verifies the validity of an arrival city input field.
        /// </summary>
        protected bool CheckFormFlyingTo2()
        {
            return !string.IsNullOrEmpty(FormFlyingTo2)
                   && FormFlyingTo2.Length >= 3;
        }

        /// <summary>
        ///     Flag that verifies the validity of both departure and arrival city input field.
        /// </summary>
        protected bool CheckFlight2FromTo()
        {
            // Both the final values and the Tmp texts must differ, ignoring case, so a departure
            // and arrival that differ in only one of the pairs still fail.
            return !Flight2Enabled || (CheckFormFlyingFrom2() && CheckFormFlyingTo2() &&
                                     !FormFlyingTo2.EqualsCaseInsensitive(FormFlyingFrom2) && !FormFlyingTo2Tmp.EqualsCaseInsensitive(FormFlyingFrom2Tmp));
        }

        /// <summary>
        /// Checks if the filled in values in the Flight2 fields are valid or not, 
        /// and if so, returns empty string, as error message.
        /// </summary>
        /// <returns></returns>
        public string CheckFlight2Fields()
        {
            //If value in the Tmp is valid, assign it to a final value
            if (string.IsNullOrEmpty(FormFlyingFrom2) && !string.IsNullOrEmpty(FormFlyingFrom2Tmp))
            {
                FormFlyingFrom2 = FormFlyingFrom2Tmp;
            }

            //1. Find out what is wrong and return error message            
            if (string.IsNullOrEmpty(FormFlyingFrom2))
            {
                // Checks run in a fixed order and the first failure wins, so only one message is
                // returned at a time.
                return "Second Flight From must be set";
            }

            if (FormFlyingFrom2.Length < 3)
            {
                return "Second Flight From must be at least 3 characters in length";
            }

            // FormFlyingTo2 is promoted only after the departure checks pass, so an early return
            // leaves it unchanged.
            if (string.IsNullOrEmpty(FormFlyingTo2) && !string.IsNullOrEmpty(FormFlyingTo2Tmp))
            {
                FormFlyingTo2 = FormFlyingTo2Tmp;
            }

            if (string.IsNullOrEmpty(FormFlyingTo2))
            {
                return "Second Flight To must be set";
            }

            if (FormFlyingTo2.Length < 3)
            {
                return "Second Flight To must be at least 3 characters in length";
            }

            if (FormFlyingTo2.EqualsCaseInsensitive(FormFlyingFrom2))
            {
                return "Second Flight From and To must be different";
            }

            if (FormFlyingTo2Tmp.EqualsCaseInsensitive(FormFlyingFrom2Tmp))
            {
                return "Second Flight From and To must be different";
            }

            // The date is checked last, so a past date is reported only once both airports are
            // valid.
            if (DateTimeHelper.DateInThePast(FormFlight2DepartureDate))
            {
                return "Second Flight departure date can't be in the past";
            }


            //2. If everything is ok, return empty string
            return string.Empty;
        }


        /// <summary>
        /// Base construtor.
        /// </summary>
        /// <param name="navigationService">Mvvm cross navigation interface.</param>
        protected FormFlight2ViewModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }
    }
}
