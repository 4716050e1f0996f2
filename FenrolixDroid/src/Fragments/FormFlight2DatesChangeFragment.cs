/*
 * Lets the user choose the second flight's departure date and keeps that date in step with the
 * view model. A click on the date container reads the allowed window from the view model, converts
 * it to millisecond bounds and opens the date picker. The picker's callback builds a date, and
 * SetFlight2DepartureDate checks it against those same bounds before storing it, writing it to the
 * view model and refreshing the label. When the view model changes that date, the new value flows
 * back into the field and the label. DpIsBusy is shared with the base class and stops a second
 * picker from opening while one is up.
 */
namespace Fenrolix.Droid.Fragments
{
    using System;
    using System.ComponentModel;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Helpers;
    using Fenrolix.Extensions;
    using Fenrolix.Helpers;
    using ViewModels.Form;

    public abstract class FormFlight2DatesChangeFragment : FormFlight3Fragment
    {
        private RelativeLayout _flight2DepartureContainer;
        private TextView _tvFlight2DepartureDate;

        /// <summary>
        /// Local copy of the shown date, also used as the picker's starting value; the
        /// initialisation and property-change paths reload it from the view model.
        /// </summary>
        private DateTime _flight2DepartureDate;

        /// <summary>
        /// Picker bounds in milliseconds. Each container click refills them, and
        /// SetFlight2DepartureDate reuses them for its range check, so a date is judged against the
        /// window captured when the picker was last opened.
        /// </summary>
        private long _maxDepartureDate;
        private long _minDepartureDate;

        protected void SetTvFlight2DepartureText()
        {
            _tvFlight2DepartureDate.SetViewProperty("Text", _flight2DepartureDate.ConvertToDeviceDateFormat());
        }

        private void OnClickFlight2DepartureContainer(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen)
                    return;

                // Set before the picker opens and cleared in OnLollipopFlight2DepartureDateSet, so
                // the check above ignores repeated taps while the picker is showing.
                DpIsBusy = true;

                _minDepartureDate = ViewModel.Min2DepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialog();
                // The maximum goes through a different conversion method than the minimum, so
                // change the two bounds together.
                _maxDepartureDate = ViewModel.Max2DepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialogMaxDate();

                InitDatePicker(_flight2DepartureDate, Enums.DateMode.Flight2Departure, _minDepartureDate, _maxDepartureDate, OnLollipopFlight2DepartureDateSet);
            });
        }

        private void OnLollipopFlight2DepartureDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            DpIsBusy = false;

            // Android's picker numbers months from 0 to 11, so 1 is added: month 0, day 15 becomes
            // the 15th of January.
            DateTime dt = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
            SetFlight2DepartureDate(dt);
        }

        protected override void InitControls()
        {
            base.InitControls();

            _flight2DepartureContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.form_flight_2_departure_container);
            _tvFlight2DepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.form_flight_2_departure_date);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            _flight2DepartureDate = ViewModel.FormFlight2DepartureDate;

            SetTvFlight2DepartureText();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            if (args.PropertyName.Equals(nameof(FormFlight2ViewModel.FormFlight2DepartureDate)))
            {
                _flight2DepartureDate = ViewModel.FormFlight2DepartureDate;

                SetTvFlight2DepartureText();
            }
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_flight2DepartureContainer, OnClickFlight2DepartureContainer);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(_flight2DepartureContainer, OnClickFlight2DepartureContainer);
        }

        protected override void SetFlight2DepartureDate(DateTime dt)
        {
            // A date outside the stored window is dropped without notice, and the field, the view
            // model and the label stay unchanged.
            if (!dt.InRange(_minDepartureDate, _maxDepartureDate))
                return;

            // SpecifyKind only marks the value as UTC and does not shift the clock value, so the
            // picked year, month and day are kept exactly.
            _flight2DepartureDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);

            ViewModel.FormFlight2DepartureDate = _flight2DepartureDate;

            SetTvFlight2DepartureText();
        }
    }
}
