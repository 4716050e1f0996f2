/*
 * Fifth leg of a multi-city flight search: from and to texts, their airport ids, a departure date
 * and an enabled flag. Each box is edited through a Tmp property; OnPropertyChanged passes every
 * Tmp change to AfterSetTmp, which either keeps the airport id (when the text equals the picked
 * suggestion) or commits the text as the leg's value and drops the id. Switching Flight5Enabled
 * clears the Tmp and suggestion texts unless RestoringFromState is set, and RestoreFlight5State
 * sets the flag first and the saved values after it. CheckFlight5FromTo gives a yes-or-no answer,
 * while CheckFlight5Fields returns a message and first copies any uncommitted Tmp text into the
 * empty leg value.
 */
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
    /// Leg 5, the last multi-city leg, at the bottom of the flight legs chain; optional like legs 2
    /// to 4.
    /// </summary>
    public abstract class FormFlight5ViewModel : FormViewModel
    {
        private bool _flight5Enabled;
        private string _formFlyingTo5;
        private string _formFlyingTo5Tmp;
        private string _formFlyingFrom5;
        private string _formFlyingFrom5Tmp;
        private int? _formIdFlyingFrom5Airport;
        private int? _formIdFlyingTo5Airport;
        private DateTime _formFlight5DepartureDate;
        private ICommand _clearFlyingFrom5Command;
        private ICommand _clearFlyingTo5Command;

        public bool Flight5Enabled
        {
            get => _flight5Enabled;
            set
            {
                // The new value is stored and announced before the boxes are cleared, in both
                // directions of the switch.
                SetProperty(ref _flight5Enabled, value);

                if (!RestoringFromState)
                {
                    // The chain assigns right to left, so each Tmp is cleared before its
                    // suggestion text; a Tmp that was not already empty then commits empty text to
                    // the leg and nulls its airport id through AfterSetTmp.
                    FormFlyingFrom5AutoFilledFormatted = FormFlyingFrom5Tmp = FormFlyingTo5AutoFilledFormatted = FormFlyingTo5Tmp = string.Empty;
                }

                // Runs even while restoring, so the buttons follow the restored flag.
                ChangeBottomMenuButtonsState();
            }
        }

        /// <summary>
        /// Both commands are cached; this one clears only the Tmp text, while the to-box command
        /// also clears FormFlyingTo5AutoFilledCode.
        /// </summary>
        public ICommand ClearFlyingFrom5Command => _clearFlyingFrom5Command ?? (_clearFlyingFrom5Command = new MvxCommand(() => FormFlyingFrom5Tmp = string.Empty));

        public ICommand ClearFlyingTo5Command => _clearFlyingTo5Command ?? (_clearFlyingTo5Command = new MvxCommand(ClearFlyingTo5Execute));

        public string FormFlyingFrom5Tmp
        {
            get => _formFlyingFrom5Tmp;
            set => SetProperty(ref _formFlyingFrom5Tmp, value);
        }

        public string FormFlyingTo5Tmp
        {
            get => _formFlyingTo5Tmp;
            set => SetProperty(ref _formFlyingTo5Tmp, value);
        }

        public string FormFlyingFrom5
        {
            get => _formFlyingFrom5;
            set => SetProperty(ref _formFlyingFrom5, value);
        }

        public int? FormIdFlyingFrom5Airport
        {
            get => _formIdFlyingFrom5Airport;
            set => SetProperty(ref _formIdFlyingFrom5Airport, value);
        }

        public string FormFlyingTo5
        {
            get => _formFlyingTo5;
            set => SetProperty(ref _formFlyingTo5, value);
        }

        public int? FormIdFlyingTo5Airport
        {
            get => _formIdFlyingTo5Airport;
            set => SetProperty(ref _formIdFlyingTo5Airport, value);
        }

        public string FormFlyingFrom5AutoFilledFormatted { get; set; } = string.Empty;

        public string FormFlyingTo5AutoFilledCode { get; set; } = string.Empty;

        public string FormFlyingTo5AutoFilledFormatted { get; set; } = string.Empty;

        public DateTime FormFlight5DepartureDate
        {
            get => _formFlight5DepartureDate;
            set => SetProperty(ref _formFlight5DepartureDate, value);
        }

        protected FormFlight5ViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
        }

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(sender, args);
            switch (args.PropertyName)
            {
                case nameof(FormFlyingFrom5Tmp):
                    // The returned id replaces the current one; the two lambdas let AfterSetTmp
                    // clear the suggestion text and commit the text without knowing which box it
                    // is.
                    FormIdFlyingFrom5Airport = AfterSetTmp(FormFlyingFrom5Tmp, FormFlyingFrom5AutoFilledFormatted, FormIdFlyingFrom5Airport,
                        () => FormFlyingFrom5AutoFilledFormatted = string.Empty, () => FormFlyingFrom5 = FormFlyingFrom5Tmp);
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormFlyingTo5Tmp):
                    FormIdFlyingTo5Airport = AfterSetTmp(FormFlyingTo5Tmp, FormFlyingTo5AutoFilledFormatted, FormIdFlyingTo5Airport,
                        () => FormFlyingTo5AutoFilledFormatted = string.Empty, () => FormFlyingTo5 = FormFlyingTo5Tmp);
                    ChangeBottomMenuButtonsState();
                    break;
                case nameof(FormFlyingFrom5):
                case nameof(FormFlyingTo5):
                    ChangeBottomMenuButtonsState();
                    break;
            }
        }

        /// <summary>
        /// As legs 1 to 4: a typed text that is not the picked suggestion drops the airport id and
        /// becomes the leg's value; an emptied box loses its suggestion text shortly after.
        /// </summary>
        private static int? AfterSetTmp(string tmp, string autoFilled, int? airportId, Action clearAutoFilled, Action commit)
        {
            // Emptying the box schedules a thread-pool task that clears the suggestion text after
            // TmpDelay; nothing awaits it.
            if (string.IsNullOrEmpty(tmp))
                Task.Run(async () => { await Task.Delay(TmpDelay); clearAutoFilled(); });

            // For example, with "Paris (CDG)" picked and the box still showing it, the id is kept
            // and the leg value is left alone; typing "Paris" instead commits "Paris" and the id
            // becomes null.
            if (tmp == autoFilled && !string.IsNullOrEmpty(tmp))
                return airportId;

            // An empty box also reaches this point, so emptying it empties the leg value.
            commit();
            return null;
        }

        protected void RestoreFlight5State(FormFlightViewModelState state)
        {
            // A null state leaves the leg as it is.
            if (state == null)
                return;

            // Same order as legs 2 to 4: the Tmp setters' side effects are overwritten after them.
            Flight5Enabled = state.Flight5Enabled;
            FormFlyingFrom5Tmp = state.FormFlyingFrom5Temp;
            FormFlyingFrom5 = state.FormFlyingFrom5;
            FormIdFlyingFrom5Airport = state.FormIdFlyingFrom5Airport;
            FormFlyingFrom5AutoFilledFormatted = state.FormFlyingFrom5AutoFilledFormatted;
            FormFlyingTo5Tmp = state.FormFlyingTo5Temp;
            FormFlyingTo5 = state.FormFlyingTo5;
            FormIdFlyingTo5Airport = state.FormIdFlyingTo5Airport;
            FormFlyingTo5AutoFilledFormatted = state.FormFlyingTo5AutoFilledFormatted;
            FormFlight5DepartureDate = state.FormFlight5DepartureDate;
        }

        private void ClearFlyingTo5Execute()
        {
            FormFlyingTo5Tmp = string.Empty;
            FormFlyingTo5AutoFilledCode = string.Empty;
        }

        /// <summary>
        /// A disabled leg always passes; otherwise both committed texts need at least 3 characters
        /// (null fails) and must differ, ignoring case, both as committed values and as Tmp texts.
        /// </summary>
        protected bool CheckFlight5FromTo() => !Flight5Enabled || (FormFlyingFrom5?.Length >= 3 && FormFlyingTo5?.Length >= 3 &&
            !FormFlyingTo5.EqualsCaseInsensitive(FormFlyingFrom5) && !FormFlyingTo5Tmp.EqualsCaseInsensitive(FormFlyingFrom5Tmp));

        public string CheckFlight5Fields()
        {
            // Text typed but not yet committed is copied in; for example, an empty leg value with
            // Tmp "Rome" becomes "Rome", which also refreshes the buttons.
            if (string.IsNullOrEmpty(FormFlyingFrom5) && !string.IsNullOrEmpty(FormFlyingFrom5Tmp))
                FormFlyingFrom5 = FormFlyingFrom5Tmp;
            if (string.IsNullOrEmpty(FormFlyingFrom5))
                return "Fifth Flight From must be set";
            if (FormFlyingFrom5.Length < 3)
                return "Fifth Flight From must be at least 3 characters in length";

            if (string.IsNullOrEmpty(FormFlyingTo5) && !string.IsNullOrEmpty(FormFlyingTo5Tmp))
                FormFlyingTo5 = FormFlyingTo5Tmp;
            if (string.IsNullOrEmpty(FormFlyingTo5))
                return "Fifth Flight To must be set";
            if (FormFlyingTo5.Length < 3)
                return "Fifth Flight To must be at least 3 characters in length";
            // "ROM" against "rom" fails here, whether in the committed values or in the Tmp texts.
            if (FormFlyingTo5.EqualsCaseInsensitive(FormFlyingFrom5) || FormFlyingTo5Tmp.EqualsCaseInsensitive(FormFlyingFrom5Tmp))
                return "Fifth Flight From and To must be different";
            // This method itself does not test Flight5Enabled; the date check applies whenever it
            // is called.
            if (DateTimeHelper.DateInThePast(FormFlight5DepartureDate))
                return "Fifth Flight departure date can't be in the past";
            // An empty string means every check passed.
            return string.Empty;
        }
    }
}
