using System;
using System.ComponentModel;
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
    /// Leg 3 is optional: while Flight3Enabled is false, CheckFlight3FromTo passes without looking
    /// at any field.
    /// </summary>
    public abstract class FormFlight3ViewModel : FormFlight4ViewModel
    {
        private ICommand _clearFlyingFrom3Command;

        private ICommand _clearFlyingTo3Command;

        private bool _flight3Enabled;

        private DateTime _formFlight3DepartureDate;

        private string _formFlyingFrom3;

        private string _formFlyingFrom3Tmp;

        private string _formFlyingTo3;

        private string _formFlyingTo3Tmp;

        private int? _formIdFlyingFrom3Airport;

        private int? _formIdFlyingTo3Airport;

        /// <summary>
        ///     Property channel for Flight3Enabled property.
        /// </summary>
        public bool Flight3Enabled
        {
            get => _flight3Enabled;
            set
            {
                // SetProperty can skip the change notification, but the wipe below still runs even
                // when the value did not change.
                SetProperty(ref _flight3Enabled, value);

                if (!RestoringFromState)
                {
                    // Unlike leg 2, this also clears the auto filled texts at once. The assignment
                    // chain sets all four to string.Empty, and the Tmp setters null both ids
                    // through OnPropertyChanged.
                    FormFlyingFrom3AutoFilledFormatted = FormFlyingFrom3Tmp = FormFlyingTo3AutoFilledFormatted = FormFlyingTo3Tmp = string.Empty;
                }

                ChangeBottomMenuButtonsState();
            }
        }

        /// <summary>
        ///     Auto filled airport code for departure city.
        /// </summary>
        public string FormFlyingFrom3AutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport code for arrival city.
        /// </summary>
        public string FormFlyingTo3AutoFilledCode { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport name for arrival city.
        /// </summary>
        public string FormFlyingTo3AutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        ///     Property channel for ClearFlyingFrom3Command command.
        /// </summary>
        public ICommand ClearFlyingFrom3Command
        {
            // The command is built on first read and cached, so every binding shares one instance.
            get => _clearFlyingFrom3Command ?? (_clearFlyingFrom3Command = new MvxCommand(ClearFliyngFrom3Execute));
        }

        /// <summary>
        ///     Property channel for ClearFlyingTo3Command command.
        /// </summary>
        public ICommand ClearFlyingTo3Command
        {
            get => _clearFlyingTo3Command ?? (_clearFlyingTo3Command = new MvxCommand(ClearFlyingTo3Execute));
        }

        /// <summary>
        ///     Property channel for FormFlyingFrom3Tmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFrom3Tmp is a bound property that is controlled by user via
        ///         view for temporarily select from a list of possible airports.
        ///         When user does this, FormFlyingFrom3 gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingFrom3Tmp
        {
            get { return _formFlyingFrom3Tmp; }
            set { SetProperty(ref _formFlyingFrom3Tmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingTo3Tmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingTo3Tmp is a bound property that is controlled by user via
        ///         view for temporarily selecting from a list of possible airports.
        ///         When user does this, FormFlyingTo3 gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingTo3Tmp
        {
            get { return _formFlyingTo3Tmp; }
            set { SetProperty(ref _formFlyingTo3Tmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingFrom3 property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFrom3 value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingFrom3
        {
            get { return _formFlyingFrom3; }
            set { SetProperty(ref _formFlyingFrom3, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingFrom3Airport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingFrom3Airport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingFrom3Airport
        {
            get { return _formIdFlyingFrom3Airport; }
            set { SetProperty(ref _formIdFlyingFrom3Airport, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingTo3 property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingTo3 value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingTo3
        {
            get { return _formFlyingTo3; }
            set { SetProperty(ref _formFlyingTo3, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingTo3Airport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingTo3Airport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingTo3Airport
        {
            get { return _formIdFlyingTo3Airport; }
            set { SetProperty(ref _formIdFlyingTo3Airport, value); }
        }

        /// <summary>
        ///     Property channel for FormFlight3DepartureDate property.
        /// </summary>
        public DateTime FormFlight3DepartureDate
        {
            get { return _formFlight3DepartureDate; }
            set { SetProperty(ref _formFlight3DepartureDate, value); }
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
                case "FormFlyingFrom3":
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingFrom3Tmp":
                    // Leg 3 writes nothing to PluginsValues, so its entries are not kept for input
                    // history.
                    AfterSetFormFlyingFrom3Tmp();
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingTo3":
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingTo3Tmp":
                    AfterSetFormFlyingTo3Tmp();
                    ChangeBottomMenuButtonsState();
                    break;
            }
        }

        /// <summary>
        ///     Sets state after setting FormFlyingFrom3Tmp property.
        /// </summary>
        private void AfterSetFormFlyingFrom3Tmp()
        {
            //If FormFlyingFrom3Tmp is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingFrom3Tmp))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    FormFlyingFrom3AutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingFrom3Tmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingFrom3Airport for sending it to businnes logic layer
            if (FormFlyingFrom3Tmp == FormFlyingFrom3AutoFilledFormatted && !string.IsNullOrEmpty(FormFlyingFrom3Tmp))
            {
                // This condition holds when the view writes the selected suggestion back into the
                // box. Returning here keeps the chosen airport id.
                return;
            }

            //else, user is typing and FormFlyingFrom3 is not the same as it was at the beggining
            //so clear the FormIdFlyingFrom3Airport to activate auto fill feature
            FormIdFlyingFrom3Airport = null;
            // Setting the id to null before copying the text means any typed change drops the
            // previously chosen airport.
            FormFlyingFrom3 = FormFlyingFrom3Tmp;
        }

        private void AfterSetFormFlyingTo3Tmp()
        {
            //If FormFlyingTo3Tmp is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingTo3Tmp))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    // This runs 250 ms later on a pool thread without raising PropertyChanged, so
                    // it may clear a suggestion that arrived in the meantime.
                    FormFlyingTo3AutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingTo3Tmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingTo3Airport for sending it to businnes logic layer
            if (FormFlyingTo3Tmp == FormFlyingTo3AutoFilledFormatted && !string.IsNullOrEmpty(FormFlyingTo3Tmp))
            {
                return;
            }

            //else, user is typing and FormFlyingTo3 is not the same as it was at the beggining
            //so clear the FormIdFlyingTo3Airport to activate auto fill feature
            FormIdFlyingTo3Airport = null;
            FormFlyingTo3 = FormFlyingTo3Tmp;
        }

        /// <summary>
        ///     <para>
        ///         Sets state after navigate back from it.
        ///     </para>
        /// </summary>
        /// <param name="state">
        ///     The <see cref="FormFlightViewModelState" />.
        /// </param>
        protected void RestoreFlight3State(FormFlightViewModelState state)
        {
            if (state == null)
            {
                return;
            }

            // Flight3Enabled goes first, because its setter wipes the boxes unless
            // RestoringFromState is set.
            Flight3Enabled = state.Flight3Enabled;
            // Setting Tmp fires AfterSet, which nulls the id and copies the text. The final value
            // is then restored before the id, unlike the leg 2 order.
            FormFlyingFrom3Tmp = state.FormFlyingFrom3Temp;
            FormFlyingFrom3 = state.FormFlyingFrom3;
            FormIdFlyingFrom3Airport = state.FormIdFlyingFrom3Airport;
            FormFlyingFrom3AutoFilledFormatted = state.FormFlyingFrom3AutoFilledFormatted;
            FormFlyingTo3Tmp = state.FormFlyingTo3Temp;
            FormFlyingTo3 = state.FormFlyingTo3;
            FormIdFlyingTo3Airport = state.FormIdFlyingTo3Airport;
            FormFlyingTo3AutoFilledFormatted = state.FormFlyingTo3AutoFilledFormatted;
            FormFlight3DepartureDate = state.FormFlight3DepartureDate;
        }

        /// <summary>
        ///     ClearFlyingFrom3Command execuction handler.
        /// </summary>
        private void ClearFliyngFrom3Execute()
        {
            FormFlyingFrom3Tmp = string.Empty;
        }

        /// <summary>
        ///     ClearFlyingTo3Command execuction handler.
        /// </summary>
        private void ClearFlyingTo3Execute()
        {
            FormFlyingTo3Tmp = string.Empty;
            // Only the arrival clear also resets the auto filled code.
            FormFlyingTo3AutoFilledCode = string.Empty;
        }

        /// <summary>
        ///     Flag that verifies the validity of a departure city input field.
        /// </summary>
        protected bool CheckFormFlyingFrom3()
        {
            return !string.IsNullOrEmpty(FormFlyingFrom3) && FormFlyingFrom3.Length >= 3;
        }

        /// <summary>
        ///     Flag that verifies the validity of an arrival city input field.
        /// </summary>
        protected bool CheckFormFlyingTo3()
        {
            return !string.IsNullOrEmpty(FormFlyingTo3) && FormFlyingTo3.Length >= 3;
        }

        /// <summary>
        ///     Flag that verifies the validity of both departure and arrival city input field.
        /// </summary>
        protected bool CheckFlight3FromTo()
        {
            // Both the final values and the Tmp texts must differ, ignoring case, for leg 3 to
            // count as valid.
            return !Flight3Enabled || (CheckFormFlyingFrom3() && CheckFormFlyingTo3() &&
                                     !FormFlyingTo3.EqualsCaseInsensitive(FormFlyingFrom3) && !FormFlyingTo3Tmp.EqualsCaseInsensitive(FormFlyingFrom3Tmp));
        }

        /// <summary>
        /// Checks if the filled in values in the Flight3 fields are valid or not, 
        /// and if so, returns empty string, as error message.
        /// </summary>
        /// <returns></returns>
        public string CheckFlight3Fields()
        {
            //If value in the Tmp is valid, assign it to a final value
            if (string.IsNullOrEmpty(FormFlyingFrom3) && !string.IsNullOrEmpty(FormFlyingFrom3Tmp))
            {
                FormFlyingFrom3 = FormFlyingFrom3Tmp;
            }

            //1. Find out what is wrong and return error message            
            if (string.IsNullOrEmpty(FormFlyingFrom3))
            {
                return "Third Flight From must be set";
            }

            if (FormFlyingFrom3.Length < 3)
            {
                return "Third Flight From must be at least 3 characters in length";
            }

            // FormFlyingTo3 is promoted only after the departure checks pass, so an early return
            // leaves it unchanged.
            if (string.IsNullOrEmpty(FormFlyingTo3) && !string.IsNullOrEmpty(FormFlyingTo3Tmp))
            {
                FormFlyingTo3 = FormFlyingTo3Tmp;
            }

            if (string.IsNullOrEmpty(FormFlyingTo3))
            {
                return "Third Flight To must be set";
            }

            if (FormFlyingTo3.Length < 3)
            {
                return "Third Flight To must be at least 3 characters in length";
            }

            if (FormFlyingTo3.EqualsCaseInsensitive(FormFlyingFrom3))
            {
                return "Third Flight From and To must be different";
            }

            if (FormFlyingTo3Tmp.EqualsCaseInsensitive(FormFlyingFrom3Tmp))
            {
                return "Third Flight From and To must be different";
            }

            // The date is checked last, so a past date is reported only once both airports are
            // valid.
            if (DateTimeHelper.DateInThePast(FormFlight3DepartureDate))
            {
                return "Third Flight departure date can't be in the past";
            }

            //2. If everything is ok, return empty string
            return string.Empty;
        }


        /// <summary>
        /// Base construtor.
        /// </summary>
        /// <param name="navigationService">Mvvm cross navigation interface.</param>
        protected FormFlight3ViewModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }
    }
}
