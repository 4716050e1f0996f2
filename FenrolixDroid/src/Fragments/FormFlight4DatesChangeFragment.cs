/*
 * Lets the user pick the fourth flight's departure date. Tapping the date container opens a date
 * picker bounded by the view model's minimum and maximum dates. The picked day is range-checked,
 * stored as UTC, written to the view model, and the label is redrawn. The label also refreshes
 * whenever the view model reports a change to that date. Each lifecycle override calls its base
 * first, so the inherited form levels set up their controls and handlers before this level adds
 * its own.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Enums;
using Fenrolix.Droid.Helpers;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.Resources;
using Fenrolix.ViewModels.Form;
using DateTimeExtensions = Fenrolix.Droid.Helpers.DateTimeExtensions;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormFlight4DatesChangeFragment : FormFlight5Fragment
    {
        private RelativeLayout _flight4DepartureContainer;
        private TextView _tvFlight4DepartureDate;
        protected void SetTvFlight4DepartureText()
        {
            ViewHelper.SetViewProperty(_tvFlight4DepartureDate, "Text", _flight4DepartureDate.ConvertToDeviceDateFormat());
        }

        /// <summary>
        /// Local copy of the shown date; it seeds the picker's initial selection and is the value
        /// formatted into the label.
        /// </summary>
        private DateTime _flight4DepartureDate;
        /// <summary>
        /// The picker bounds are kept as longs and recomputed from the view model each time the
        /// picker opens. SetFlight4DepartureDate reuses them to reject dates outside them.
        /// </summary>
        private long _maxDepartureDate;


        private long _minDepartureDate;

        protected override void InitControls()
        {
            base.InitControls();

            _flight4DepartureContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.rlFlight4DepartureContainer);
            _tvFlight4DepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.tvFlight4DepartureDate);


        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            
            _flight4DepartureDate = ViewModel.FormFlight4DepartureDate;

            SetTvFlight4DepartureText();


        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);
            // Keeps the local copy in step when the date is changed through the view model rather
            // than through the picker.
            if (args.PropertyName.Equals(nameof(FormFlight4ViewModel.FormFlight4DepartureDate)))
            {
                _flight4DepartureDate = ViewModel.FormFlight4DepartureDate;
                SetTvFlight4DepartureText();
            }
            
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_flight4DepartureContainer, OnClickFlight4DepartureContainer);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();
            UnsetClickEventHandler(_flight4DepartureContainer, OnClickFlight4DepartureContainer);
        }
        
        protected override void SetFlight4DepartureDate(DateTime dt)
        {
            // Out-of-range dates are dropped silently, leaving both the view model and the label
            // unchanged.
            if (!dt.InRange(_minDepartureDate, _maxDepartureDate)) return;

            // SpecifyKind only relabels the value as UTC without shifting its clock fields, so the
            // picked calendar day is kept.
            _flight4DepartureDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            ViewModel.FormFlight4DepartureDate = _flight4DepartureDate;
            SetTvFlight4DepartureText();
        }












        private void OnClickFlight4DepartureContainer(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                // DpIsBusy is set before the picker opens so that a second tap cannot open another
                // one; the date-set callback clears it again.
                if (DpIsBusy || !FormOnScreen) return;
                DpIsBusy = true;

                _minDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.Min4DepartureDate.Date);
                _maxDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.Max4DepartureDate.Date);

                InitDatePicker(_flight4DepartureDate,
                               DateMode.Flight4Departure,
                               _minDepartureDate,
                               _maxDepartureDate,
                               OnLollipopFlight4DepartureDateSet);
            });
        }

        private void OnLollipopFlight4DepartureDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            DpIsBusy = false;

            // Android's picker reports months zero-based, so 0 becomes January (1) and 11 becomes
            // December (12).
            var dt =  new DateTime(e.Year, (e.Month + 1), e.DayOfMonth);

            SetFlight4DepartureDate(dt);
        }
    }
}
