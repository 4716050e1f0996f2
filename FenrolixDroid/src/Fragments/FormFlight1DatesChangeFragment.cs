/*
 * Lets the user pick a flight's departure and return dates through a date picker dialog, then
 * writes each accepted date to the screen, the view model and PluginsValues. A tap on a date
 * container goes through ActionQueue, sets DpIsBusy, stores the allowed bounds in milliseconds and
 * opens the picker. The picker's callback clears DpIsBusy and hands the date to
 * SetFlight1DepartureDate or SetFlight1ReturnDate, which check it against the bounds stored when
 * the picker opened. The return date is also reloaded whenever the view model reports a
 * FormReturnDate change.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Widget;
using Fenrolix.Droid.Enums;
using Fenrolix.Droid.Helpers;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Form;
using DateTimeExtensions = Fenrolix.Extensions.DateTimeExtensions;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormFlight1DatesChangeFragment : FormFlight2Fragment
    {
        private TextView _tvDepartureDate;
        private RelativeLayout _lDepartureContainer;
        private TextView _tvReturnDate;
        /// <summary>
        /// Protected, unlike the departure container, so subclasses can reach the return container.
        /// </summary>
        protected RelativeLayout LReturnContainer;

        /// <summary>
        /// Working copies of the two dates; the labels and the picker's starting day are both read
        /// from these fields.
        /// </summary>
        private DateTime _departureDate;
        private DateTime _returnDate;
        /// <summary>
        /// Picker bounds in milliseconds, filled only when a picker is opened; the set methods
        /// check a chosen date against the bounds from the last opening.
        /// </summary>
        private long _minDepartureDate;
        private long _maxDepartureDate;
        private long _maxReturnDate;
        private long _minReturnDate;

        private void SetTvDepartureText()
        {
            ViewHelper.SetViewProperty(_tvDepartureDate, "Text", _departureDate.ConvertToDeviceDateFormat());
        }

        private void SetTvReturnDateText()
        {
            ViewHelper.SetViewProperty(_tvReturnDate, "Text", _returnDate.ConvertToDeviceDateFormat());
        }

        protected override void InitControls()
        {
            base.InitControls();
            _lDepartureContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.lDeparture);
            LReturnContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.lReturn);
            _tvDepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.tvDepartureDate);
            _tvReturnDate = InflatedView.FindViewById<TextView>(Resource.Id.tvReturnDate);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            _departureDate = ViewModel.FormDepartureDate;
            _returnDate = ViewModel.FormReturnDate;
            // Both labels are drawn from the view model values just copied, so they match the form
            // on first display.
            SetTvReturnDateText();
            SetTvDepartureText();
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_lDepartureContainer, OnClickDepartureContainer);
            SetClickEventHandler(LReturnContainer, OnClickReturnContainer);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(_lDepartureContainer, OnClickDepartureContainer);
            UnsetClickEventHandler(LReturnContainer, OnClickReturnContainer);
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);
            // Only the return date is tracked here; departure changes made in the view model are
            // not mirrored back into _departureDate.
            if (args.PropertyName.Equals("FormReturnDate"))
            {
                _returnDate = ViewModel.FormReturnDate;
                SetTvReturnDateText();
            }
        }

        protected override void SetFlight1DepartureDate(DateTime dt)
        {
            // A date outside the stored bounds is dropped silently: the field, view model,
            // PluginsValues and label all keep their old value.
            if (!DateTimeExtensions.InRange(dt, _minDepartureDate, _maxDepartureDate))
                return;
            // SpecifyKind tags the date as local time without shifting its clock value.
            _departureDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            // The same accepted date goes to the view model and to PluginsValues, then the label
            // is refreshed from the field.
            ViewModel.FormDepartureDate = _departureDate;
            PluginsValues.DepartureDate = _departureDate;
            SetTvDepartureText();
        }

        protected override void SetFlight1ReturnDate(DateTime dt)
        {
            if (!DateTimeExtensions.InRange(dt, _minReturnDate, _maxReturnDate))
                return;

            _returnDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            ViewModel.FormReturnDate = _returnDate;
            PluginsValues.ReturnDate = _returnDate;
            SetTvReturnDateText();
        }

        private void OnClickDepartureContainer(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                // DpIsBusy keeps a second tap from opening another picker while one is already
                // showing, and nothing opens while the form is off screen.
                if (DpIsBusy || FormOnScreen == false)
                    return;

                DpIsBusy = true;

                // The lower and upper bounds go through two different helpers; only the date part
                // of each view model limit is used.
                _minDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinDepartureDate.Date);
                _maxDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxDepartureDate.Date);

                InitDatePicker(_departureDate, DateMode.Flight1Departure, _minDepartureDate, _maxDepartureDate, OnLollipopDepartureDateSet);
            });
        }

        private void OnLollipopDepartureDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // The busy flag is cleared before validation, so a rejected date still frees the
            // picker for the next tap.
            DpIsBusy = false;
            // DatePickerDialog reports months from zero, so one is added: Month 2 with DayOfMonth
            // 14 becomes 14 March.
            var newDt = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
            SetFlight1DepartureDate(newDt);
        }

        private void OnClickReturnContainer(object sender, EventArgs e)
        {
            ActionQueue.AddAndExecute(() =>
            {
                // Same busy and on-screen guard as the departure picker, so only one picker of
                // either kind is open at a time.
                if (DpIsBusy || FormOnScreen == false)
                    return;

                DpIsBusy = true;
                // The return bounds are refreshed from the view model on every opening, so a limit
                // that has changed since the last tap is picked up.
                _minReturnDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinReturnDate.Date);
                _maxReturnDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxReturnDate.Date);
                InitDatePicker(_returnDate, DateMode.Flight1Return, _minReturnDate, _maxReturnDate, OnLollipopReturnDateSet);
            });
        }

        private void OnLollipopReturnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            DpIsBusy = false;
            // Same zero-based month shift as on the departure side, for example Month 11 gives
            // December.
            var newDt = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
            SetFlight1ReturnDate(newDt);
        }
    }
}
