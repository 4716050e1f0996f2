/*
 * Cruise form built on FormViewModel: every choice is stored as a title from one of
 * CruiseStartSettingsStore's lists and turned into an id only when CreateSearchRequestData runs.
 * The departure month title is parsed as "MMMM yyyy" in the invariant culture, and
 * ChangeCruiseData rebuilds the day list for that month, keeping the chosen day only when the
 * month has it. InitFormDefaults and RestoreState both end by calling ChangeCruiseData, so after
 * either one the day list matches the current month. CheckFields confirms that every title is
 * still in its list before the request's lookups use First and int.Parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fenrolix.Enums;
using Fenrolix.FormStates;
using Fenrolix.Helpers;
using Fenrolix.Models.CruiseModels;
using Fenrolix.Models.Requests;
using Fenrolix.Services.DataStore.StartSettingsStore;
using MvvmCross.Navigation;

namespace Fenrolix.ViewModels.Form
{
    /// <summary>
    /// The cruise form: a title from each of the store's cruise lists, a day of the chosen
    /// departure month and whether anyone is over 55.
    /// </summary>
    public class FormCruiseViewModel : FormViewModel
    {
        private string _formCruiseDay;
        /// <summary>
        /// Starts empty, so CheckFields rejects any day until ChangeCruiseData has filled the list.
        /// </summary>
        private List<string> _cruiseDayList = new List<string>();

        public FormCruiseViewModel(IMvxNavigationService navigationService) : base(navigationService)
        {
            FormModeId = (int)FormMode.Cruise;
        }

        /// <summary>
        /// A plain auto-property: setting it raises no PropertyChanged from this class.
        /// </summary>
        public string FormCruiseDestination { get; set; }

        public string FormCruiseLength { get; set; }

        /// <summary>
        /// A month title such as "January 2027"; ChangeCruiseData follows a change.
        /// </summary>
        public string FormCruiseDepartureMonth { get; set; }

        public string FormCruiseDay
        {
            get => _formCruiseDay;
            set => SetProperty(ref _formCruiseDay, value);
        }

        /// <summary>
        /// The days of the departure month, "1" to "31".
        /// </summary>
        public List<string> CruiseDayList
        {
            get => _cruiseDayList;
            set => SetProperty(ref _cruiseDayList, value);
        }

        public string FormCruiseLine { get; set; }

        public string FormCruiseShip { get; set; }

        public string FormCruiseDeparturePort { get; set; }

        public bool FormAnyoneOver55 { get; set; }

        public string TextCruiseDestination => "Destination";
        public string TextCruiseLength => "Length";
        public string TextCruiseDepartureMonth => "Departure month";
        public string TextCruiseDay => "Departure day";
        public string TextCruiseLine => "Cruise line";
        public string TextCruiseShip => "Ship";
        public string TextCruiseDeparturePort => "Departure port";
        public string TextAnyoneOver55 => "Anyone over 55";

        protected override BaseStartSettingsStore StartSettingsStore => Store;

        /// <summary>
        /// E.g. "Caribbean, 6-9 nights, January 2027".
        /// </summary>
        protected override string SearchName => FormCruiseDestination + ", " + FormCruiseLength + ", " + FormCruiseDepartureMonth;

        private static CruiseStartSettingsStore Store => CruiseStartSettingsStore.Instance;

        /// <summary>
        /// ParseExact throws a FormatException for a title that is not in "MMMM yyyy" form with
        /// invariant month names, and an ArgumentNullException for null; both ChangeCruiseData and
        /// CreateSearchRequestData read it.
        /// </summary>
        private DateTime DepartureMonth => DateTime.ParseExact(FormCruiseDepartureMonth, "MMMM yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// The day list for the departure month just chosen; a day the month lacks becomes its
        /// first.
        /// </summary>
        public void ChangeCruiseData()
        {
            var month = DepartureMonth;
            // For example, "February 2028" gives 29 entries, "1" to "29", formatted without
            // culture-specific digits.
            CruiseDayList = Enumerable.Range(1, DateTime.DaysInMonth(month.Year, month.Month)).Select(d => d.ToString(CultureInfo.InvariantCulture)).ToList();
            // A day of "31" followed by a switch to April is not in the new list and becomes "1";
            // a null day also becomes "1".
            if (!CruiseDayList.Contains(FormCruiseDay))
                FormCruiseDay = CruiseDayList.First();
        }

        protected override void InitFormDefaults()
        {
            // Each First throws if its list is empty; the month is set before ChangeCruiseData
            // needs it.
            FormCruiseDestination = Store.CruiseDestinationList.First().Title;
            FormCruiseLength = Store.CruiseLengthList.First().Title;
            FormCruiseDepartureMonth = Store.CruiseDepartureMonthList.First().Title;
            FormCruiseLine = Store.CruiseLineList.First().Title;
            FormCruiseShip = Store.CruiseShipList.First().Title;
            FormCruiseDeparturePort = Store.CruiseDeparturePortList.First().Title;
            // On a fresh form with no day chosen, this sets the day to "1".
            ChangeCruiseData();
        }

        /// <summary>
        /// The day list is made again from the month rather than read.
        /// </summary>
        protected override void RestoreState(string state)
        {
            var saved = FenrolixJsonConvert.DeserializeObject<FormCruiseViewModelState>(state);
            FormCruiseDestination = saved.FormCruiseDestination;
            FormCruiseLength = saved.FormCruiseLength;
            // The month must be set before ChangeCruiseData runs at the end of this method.
            FormCruiseDepartureMonth = saved.FormCruiseDepartureMonth;
            // The day is restored before the list is rebuilt, so a day the month lacks becomes
            // "1".
            FormCruiseDay = saved.FormCruiseDay;
            FormCruiseLine = saved.FormCruiseLine;
            FormCruiseShip = saved.FormCruiseShip;
            FormCruiseDeparturePort = saved.FormCruiseDeparturePort;
            FormAnyoneOver55 = saved.FormAnyoneOver55;
            ChangeCruiseData();
        }

        /// <summary>
        /// The reduced state leaves out the day list.
        /// </summary>
        protected override object GetState(bool full)
        {
            // CruiseDayList is written only in the full state, and RestoreState never reads it.
            return new FormCruiseViewModelState
            {
                FormCruiseDestination = FormCruiseDestination,
                FormCruiseLength = FormCruiseLength,
                FormCruiseDepartureMonth = FormCruiseDepartureMonth,
                FormCruiseDay = FormCruiseDay,
                FormAnyoneOver55 = FormAnyoneOver55,
                FormCruiseLine = FormCruiseLine,
                FormCruiseShip = FormCruiseShip,
                FormCruiseDeparturePort = FormCruiseDeparturePort,
                CruiseDayList = full ? CruiseDayList : null
            };
        }

        /// <summary>
        /// Each choice must be a title of the current lists; a restored search may hold one the
        /// settings no longer have.
        /// </summary>
        protected override string CheckFields()
        {
            if (!Listed(Store.CruiseDestinationList, FormCruiseDestination))
                return "Destination must be set";
            if (!Listed(Store.CruiseLengthList, FormCruiseLength))
                return "Cruise length must be set";
            if (!Listed(Store.CruiseDepartureMonthList, FormCruiseDepartureMonth))
                return "Departure month must be set";
            // The day is checked against the list built for the month, not against the store.
            if (!CruiseDayList.Contains(FormCruiseDay))
                return "Departure day must be set";
            if (!Listed(Store.CruiseLineList, FormCruiseLine))
                return "Cruise line must be set";
            if (!Listed(Store.CruiseShipList, FormCruiseShip))
                return "Ship must be set";
            if (!Listed(Store.CruiseDeparturePortList, FormCruiseDeparturePort))
                return "Departure port must be set";
            return string.Empty;
        }

        /// <summary>
        /// The month goes as "2027-01".
        /// </summary>
        protected override BaseSearchRequestData CreateSearchRequestData()
        {
            // IdOf uses First, which throws for a title not in its list; CheckFields tests the
            // same lists through Listed.
            return new CruiseSearchRequestData
            {
                IdCruiseDestination = IdOf(Store.CruiseDestinationList, FormCruiseDestination),
                IdCruiseLength = IdOf(Store.CruiseLengthList, FormCruiseLength),
                CruiseDepartureMonth = DepartureMonth.ToString("yyyy-MM", CultureInfo.InvariantCulture),
                CruiseDay = int.Parse(FormCruiseDay, CultureInfo.InvariantCulture),
                IdCruiseLine = IdOf(Store.CruiseLineList, FormCruiseLine),
                IdCruiseShip = IdOf(Store.CruiseShipList, FormCruiseShip),
                IdCruiseDeparturePort = IdOf(Store.CruiseDeparturePortList, FormCruiseDeparturePort),
                IsAnyoneOver55 = FormAnyoneOver55
            };
        }

        /// <summary>
        /// Exact, case-sensitive title match; an empty list gives false.
        /// </summary>
        private static bool Listed(IEnumerable<CruiseItem> list, string title)
        {
            return list.Any(i => i.Title == title);
        }

        private static int IdOf(IEnumerable<CruiseItem> list, string title)
        {
            return list.First(i => i.Title == title).Id;
        }
    }
}
