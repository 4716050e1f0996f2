/*
 * Lets the user pick the fifth flight's departure date through a bounded date picker and keeps the
 * shown label in step with the view model. A tap on the date container computes minimum and
 * maximum bounds from the view model and opens the picker. The picker's callback turns the picked
 * day into a DateTime, and SetFlight5DepartureDate checks it against those bounds before storing
 * it as UTC and redrawing the label. Each override calls its base first, so the base form's
 * controls and handlers are set up before these.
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
    public abstract class FormFlight5DatesChangeFragment : FormFlightBaseFragment
    {
        private RelativeLayout _flight5DepartureContainer;

        /// <summary>
        /// Mirrors the view model's fifth-flight date; it is used as the picker's starting date and
        /// as the source for the label.
        /// </summary>
        private DateTime _flight5DepartureDate;
        private long _maxDepartureDate;


        /// <summary>
        /// Set only when the picker opens, so a date passed to SetFlight5DepartureDate is checked
        /// against the bounds from the latest opening.
        /// </summary>
        private long _minDepartureDate;

        private TextView _tvFlight5DepartureDate;

        protected void SetTvFlight5DepartureText()
        {
            ViewHelper.SetViewProperty(_tvFlight5DepartureDate, "Text",
                                       _flight5DepartureDate.ConvertToDeviceDateFormat());
        }

        protected override void InitControls()
        {
            base.InitControls();

            _flight5DepartureContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.rlFlight5DepartureContainer);
            _tvFlight5DepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.tvFlight5DepartureDate);

        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            _flight5DepartureDate = ViewModel.FormFlight5DepartureDate;

            SetTvFlight5DepartureText();

        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // Picks up changes made to the date on the view-model side and redraws the label.
            if (args.PropertyName.Equals(nameof(FormFlight5ViewModel.FormFlight5DepartureDate)))
            {
                _flight5DepartureDate = ViewModel.FormFlight5DepartureDate;
                SetTvFlight5DepartureText();
            }

        }
        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_flight5DepartureContainer, OnClickFlight5DepartureContainer);
            
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();
           UnsetClickEventHandler(_flight5DepartureContainer, OnClickFlight5DepartureContainer);

        }

        protected override void SetFlight5DepartureDate(DateTime dt)
        {
            // A date outside the stored bounds returns early, so neither the view model nor the
            // label changes.
            if (!dt.InRange(_minDepartureDate, _maxDepartureDate)) return;

            // SpecifyKind relabels the value as UTC without converting the time, which keeps the
            // chosen day before the view model receives it.
            _flight5DepartureDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            ViewModel.FormFlight5DepartureDate = _flight5DepartureDate;
            SetTvFlight5DepartureText();
        }



        private void OnClickFlight5DepartureContainer(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                // The tap is ignored while a picker is already open or the form is off screen; the
                // flag is cleared in OnLollipopFlight5DepartureDateSet.
                if (DpIsBusy || !FormOnScreen) return;
                DpIsBusy = true;

                _minDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.Min5DepartureDate.Date);
                _maxDepartureDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.Max5DepartureDate.Date);
                
                
                InitDatePicker(_flight5DepartureDate,
                               DateMode.Flight5Departure,
                               _minDepartureDate,
                               _maxDepartureDate,
                               OnLollipopFlight5DepartureDateSet);
            });
        }

        private void OnLollipopFlight5DepartureDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            DpIsBusy = false;

            // The picker's month is zero-based, so a month of 5 from the picker becomes June (6)
            // here.
            var dt = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
            
            SetFlight5DepartureDate(dt);

        }
    }
}
