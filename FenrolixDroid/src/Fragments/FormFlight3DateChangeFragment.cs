/*
 * Handles the third flight's departure date between its label, the date picker and the view model,
 * building on FormFlight4Fragment. A tap on the container converts the view model's third-flight
 * minimum and maximum into millisecond bounds, stores them and opens the picker. The picker's
 * callback converts the chosen day to a DateTime, and SetFlight3DepartureDate accepts it only
 * inside the stored bounds before updating the field, the view model and the label. View-model
 * notifications for this date refresh the field and the label. The DpIsBusy flag from the base
 * class guards against opening two pickers.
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

    public abstract class FormFlight3DateChangeFragment : FormFlight4Fragment
    {
        private RelativeLayout _flight3DepartureContainer;
        private TextView _tvFlight3DepartureDate;

        /// <summary>
        /// Cached copy of the view model's third-flight date, shown in the label and passed to the
        /// picker as its starting day.
        /// </summary>
        private DateTime _flight3DepartureDate;

        /// <summary>
        /// Refilled on every container click; SetFlight3DepartureDate checks dates against whatever
        /// window was stored last.
        /// </summary>
        private long _maxDepartureDate;
        private long _minDepartureDate;

        protected void SetTvFlight3DepartureText()
        {
            _tvFlight3DepartureDate.SetViewProperty("Text", _flight3DepartureDate.ConvertToDeviceDateFormat());
        }

        protected override void InitControls()
        {
            base.InitControls();

            _flight3DepartureContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.form_flight_3_departure_container);
            _tvFlight3DepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.form_flight_3_departure_date);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            _flight3DepartureDate = ViewModel.FormFlight3DepartureDate;

            SetTvFlight3DepartureText();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // Only this property's notifications touch the field; all others are left to the base
            // handler.
            if (args.PropertyName.Equals(nameof(FormFlight3ViewModel.FormFlight3DepartureDate)))
            {
                _flight3DepartureDate = ViewModel.FormFlight3DepartureDate;

                SetTvFlight3DepartureText();
            }
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_flight3DepartureContainer, OnClickFlight3DepartureContainer);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(_flight3DepartureContainer, OnClickFlight3DepartureContainer);
        }

        protected override void SetFlight3DepartureDate(DateTime dt)
        {
            // Dates outside the stored bounds are ignored and nothing is updated.
            if (!dt.InRange(_minDepartureDate, _maxDepartureDate))
                return;

            // Marking the value as UTC keeps its date parts unchanged and only sets the kind that
            // the view model receives.
            _flight3DepartureDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);

            ViewModel.FormFlight3DepartureDate = _flight3DepartureDate;

            SetTvFlight3DepartureText();
        }

        private void OnClickFlight3DepartureContainer(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen)
                    return;

                // Cleared again in OnLollipopFlight3DepartureDateSet; while it is set, further
                // taps return early.
                DpIsBusy = true;

                _minDepartureDate = ViewModel.Min3DepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialog();
                // The upper bound uses its own conversion method, different from the lower
                // bound's, so update the pair together.
                _maxDepartureDate = ViewModel.Max3DepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialogMaxDate();

                InitDatePicker(_flight3DepartureDate, Enums.DateMode.Flight3Departure, _minDepartureDate, _maxDepartureDate, OnLollipopFlight3DepartureDateSet);
            });
        }

        private void OnLollipopFlight3DepartureDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            DpIsBusy = false;

            // The picker's month is zero-based, so month 11, day 3 becomes the 3rd of December.
            DateTime dt = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
            SetFlight3DepartureDate(dt);
        }
    }
}
