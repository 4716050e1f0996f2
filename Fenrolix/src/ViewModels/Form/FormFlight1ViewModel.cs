using Fenrolix.Extensions;
using Fenrolix.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// Flight 1 fields sit at the top of a chain in which each class adds one more leg, so one
    /// OnPropertyChanged call runs the leg 3, leg 2 and leg 1 handlers in that order.
    /// </summary>
    public abstract class FormFlight1ViewModel : FormFlight2ViewModel
    {
        private ICommand _clearFlyingFromCommand;

        private ICommand _clearFlyingToCommand;

        private string _formFlyingFrom;

        private string _formFlyingFromTmp;

        private string _formFlyingTo;

        private string _formFlyingToTmp;

        private int? _formIdFlyingFromAirport;

        private int? _formIdFlyingToAirport;

        /// <summary>
        ///     Auto filled airport code for departure city.
        /// </summary>
        public string FormFlyingFromAutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport code for arrival city.
        /// </summary>
        public string FormFlyingToAutoFilledCode { get; set; } = string.Empty;

        /// <summary>
        ///     Auto filled airport name for arrival city.
        /// </summary>
        public string FormFlyingToAutoFilledFormatted { get; set; } = string.Empty;

        /// <summary>
        ///     Property channel for ClearFromCommand command.
        /// </summary>
        public ICommand ClearFromCommand
        {
            // The command is built on first read and cached, so every binding shares one instance.
            get { return _clearFlyingFromCommand ?? (_clearFlyingFromCommand = new MvxCommand(ClearFromExecute)); }
        }

        /// <summary>
        ///     Property channel for ClearToCommand command.
        /// </summary>
        public ICommand ClearToCommand
        {
            get { return _clearFlyingToCommand ?? (_clearFlyingToCommand = new MvxCommand(ClearToExecute)); }
        }

        /// <summary>
        ///     Property channel for FormFlyingFromTmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFromTmp is a bound property that is controlled by user via
        ///         view for temporarily select from a list of possible airports.
        ///         When user does this, FormFlyingFrom gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingFromTmp
        {
            get { return _formFlyingFromTmp; }
            set { SetProperty(ref _formFlyingFromTmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingToTmp property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingToTmp is a bound property that is controlled by user via
        ///         view for temporarily selecting from a list of possible airports.
        ///         When user does this, FormFlyingTo gets set.
        ///     </para>
        /// </remarks>
        public string FormFlyingToTmp
        {
            get { return _formFlyingToTmp; }
            set { SetProperty(ref _formFlyingToTmp, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingFrom property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingFrom value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingFrom
        {
            get { return _formFlyingFrom; }
            set { SetProperty(ref _formFlyingFrom, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingFromAirport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingFromAirport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingFromAirport
        {
            get { return _formIdFlyingFromAirport; }
            set { SetProperty(ref _formIdFlyingFromAirport, value); }
        }

        /// <summary>
        ///     Property channel for FormFlyingTo property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormFlyingTo value is sent as input to business logic layer.
        ///     </para>
        /// </remarks>
        public string FormFlyingTo
        {
            get { return _formFlyingTo; }
            set { SetProperty(ref _formFlyingTo, value); }
        }

        /// <summary>
        ///     Property channel for FormIdFlyingToAirport property.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         FormIdFlyingToAirport value is sent as input to business logic layer
        ///         and it is used to disable autofill when user selects new airport.
        ///     </para>
        /// </remarks>
        public int? FormIdFlyingToAirport
        {
            get { return _formIdFlyingToAirport; }
            set { SetProperty(ref _formIdFlyingToAirport, value); }
        }

        /// <summary>
        ///     Flag that verifies the validity of a departure city input field.
        /// </summary>
        private bool IsValidFormFlyingFrom
        {
            get
            {
                return !string.IsNullOrEmpty(FormFlyingFrom) &&
                       FormFlyingFrom.Length >= 3;
            }
        }

        /// <summary>
        ///     Flag that verifies the validity of an arrival city input field.
        /// </summary>
        private bool IsValidFormFlyingTo
        {
            get
            {
                return !string.IsNullOrEmpty(FormFlyingTo) &&
                       FormFlyingTo.Length >= 3;
            }
        }

        /// <summary>
        ///     Flag that verifies the validity of both departure and arrival city input field.
        /// </summary>
        protected bool IsValidFlight1FromTo
        {
            // This compares the Tmp texts shown to the user, not FormFlyingFrom and FormFlyingTo,
            // so "abc" and "ABC" in the two boxes count as the same endpoint. Unlike legs 2 and 3,
            // leg 1 has no enabled flag and is always validated.
            get { return IsValidFormFlyingFrom && IsValidFormFlyingTo && !FormFlyingToTmp.EqualsCaseInsensitive(FormFlyingFromTmp); }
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
                case "FormIdFlyingFromAirport":

                    // While state is being restored, the airport ids are not copied to
                    // PluginsValues, so replaying saved values does not overwrite what the plugins
                    // already hold.
                    if (!RestoringFromState)
                    {
                        PluginsValues.IdFromAirport = FormIdFlyingFromAirport;
                    }

                    break;

                case "FormIdFlyingToAirport":

                    if (!RestoringFromState)
                    {
                        PluginsValues.IdToAirport = FormIdFlyingToAirport;
                    }

                    break;

                case "FormFlyingFrom":
                    // Every change to a leg field recomputes the bottom menu buttons, because they
                    // depend on the current validity of the form.
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingFromTmp":
                    // The Tmp text is pushed into the final fields before the buttons are
                    // recomputed, so the button state sees the new FormFlyingFrom.
                    AfterSetFormFlyingFromTmp();
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingTo":                    
                    ChangeBottomMenuButtonsState();
                    break;

                case "FormFlyingToTmp":
                    AfterSetFormFlyingToTmp();
                    ChangeBottomMenuButtonsState();
                    break;
            }
        }

        /// <summary>
        ///     Sets state after setting FormFlyingFromTmp property.
        /// </summary>
        private void AfterSetFormFlyingFromTmp()
        {
            //Save location to the PluginsValues for potential browsing of the input history
            if (!string.IsNullOrEmpty(FormFlyingFromTmp) && !RestoringFromState)
            {
                // Only non-empty entries are kept for input history, so clearing the box never
                // erases the remembered location.
                PluginsValues.FromLocation = FormFlyingFromTmp;
            }

            //If FormFlyingFromTmp is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingFromTmp))
            {
                // The reset runs after a 250 ms delay on a pool thread and does not raise
                // PropertyChanged. If the box is filled again within that window (a picked
                // suggestion), the auto filled text is kept.
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    if (string.IsNullOrEmpty(FormFlyingFromTmp))
                        FormFlyingFromAutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingFromTmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingFromAirport for sending it to businnes logic layer
            if (FormFlyingFromTmp == FormFlyingFromAutoFilledFormatted && !string.IsNullOrEmpty(_formFlyingFromTmp))
            {
                // This condition holds when the view writes the selected suggestion back into the
                // box. Returning here keeps the chosen airport id and leaves FormFlyingFrom as it
                // was.
                return;
            }

            //else, user is typing and FormFlyingFrom is not the same as it was at the beggining
            //so clear the FormIdFlyingFromAirport to activate auto fill feature
            FormIdFlyingFromAirport = null;
            // Because the id is set to null first, any text that differs from the suggestion drops
            // the chosen airport before the free text is sent on.
            FormFlyingFrom = FormFlyingFromTmp;
        }

        /// <summary>
        /// This mirrors AfterSetFormFlyingFromTmp for the arrival box.
        /// </summary>
        private void AfterSetFormFlyingToTmp()
        {
            //Save location to the PluginsValues for potential browsing of the input history
            if (!string.IsNullOrEmpty(FormFlyingToTmp) && !RestoringFromState)
            {
                PluginsValues.ToLocation = FormFlyingToTmp;
            }

            //If FormFlyingTo is empty, clear formatted airport code
            if (string.IsNullOrEmpty(FormFlyingToTmp))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TmpDelay);
                    if (string.IsNullOrEmpty(FormFlyingToTmp))
                        FormFlyingToAutoFilledFormatted = string.Empty;
                });
            }

            //if FormFlyingToTmp is the same as the autoFilled airport code then return; since we want to
            //preserve the value of FormIdFlyingTo for sending it to businnes logic layer
            if (FormFlyingToTmp == FormFlyingToAutoFilledFormatted && !string.IsNullOrEmpty(FormFlyingToTmp))
            {
                return;
            }

            //else, user is typing and FormFlyingTo is not the same as it was at the beggining
            //so clear the FormIdFlyingToAirport to activate auto fill feature
            FormIdFlyingToAirport = null;
            // An empty Tmp value also reaches this line, so clearing the box leaves FormFlyingTo
            // empty and the id null.
            FormFlyingTo = FormFlyingToTmp;
        }

        /// <summary>
        ///     ClearFromCommand execuction handler.
        /// </summary>
        private void ClearFromExecute()
        {
            FormFlyingFromTmp = string.Empty;
        }

        /// <summary>
        ///     ClearToCommand execuction handler.
        /// </summary>
        private void ClearToExecute()
        {
            FormFlyingToTmp = string.Empty;
            // Only the arrival clear also resets the auto filled code. The departure side has no
            // code property to reset.
            FormFlyingToAutoFilledCode = string.Empty;
        }

        /// <summary>
        /// Base construtor.
        /// </summary>
        /// <param name="navigationService">Mvvm cross navigation interface.</param>
        protected FormFlight1ViewModel(IMvxNavigationService navigationService)
            : base(navigationService)
        {
        }
    }
}
