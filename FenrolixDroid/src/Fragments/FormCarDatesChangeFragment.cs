/*
 * Drives the departure and return date pickers for a car form, on top of a base dates fragment. A
 * tap on a date container goes through the shared action queue, which reads the allowed range from
 * the view model and hands it to the base handler. The picked date comes back through SetFirstDate
 * or SetSecondDate. There it is range-checked, stored in the fragment, in the view model and in
 * PluginsValues, and then shown. Return-date changes made on the view model are pushed back into
 * the second date field.
 */
using System;
using System.ComponentModel;
using Android.Util;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Form;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormCarDatesChangeFragment : FormBaseDatesChangeFragment
    {
        public new FormCarViewModel ViewModel => base.ViewModel as FormCarViewModel;

        #region Init

        protected override void InitControls()
        {
            base.InitControls();

            if (InflatedView == null)
            {
                return;
            }

            // Binds the shared first and second date slots of the base fragment to the check-in
            // and check-out views of this layout; if the view is not inflated, the slots are left
            // untouched.
            FirstDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.layout_umb_be_checkin);
            TvFirstDate = InflatedView.FindViewById<TextView>(Resource.Id.layout_umb_tv_checkin);
            SecondDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.layout_umb_be_checkout);
            TvSecondDate = InflatedView.FindViewById<TextView>(Resource.Id.layout_umb_tv_checkout);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            // The dates are assigned before the base call, so whatever the base initialisation
            // does with FirstDate and SecondDate sees the view model's current values.
            FirstDate = ViewModel.FormDepartureDate;
            SecondDate = ViewModel.FormReturnDate;
            base.InitControlPropertiesFromViewModel();
        }

        #endregion

        #region PropertyChanged

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);
            
            // Only FormReturnDate is echoed back into the UI here; every other property name falls
            // through to the debug log.
            if (args.PropertyName == "FormReturnDate")
            {
                SecondDate = ViewModel.FormReturnDate;
                SetTvSecondDateText();
            }
            else
            {
                Log.Debug(Tag, args.PropertyName);
            }
        }

        #endregion

        #region Events

        protected override void OnClickFirstDateContainer(object sender, EventArgs eventArgs)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                // DpIsBusy is raised before the base handler runs, so a second tap that reaches
                // the queue while it is still set returns at once; FormOnScreen blocks taps once
                // the form is off screen.
                if (DpIsBusy || !FormOnScreen) return;
                DpIsBusy = true;
                // The bounds are recomputed from the view model on every tap, so a range change in
                // the view model applies to the next opening of the picker.
                MinFirstDate = ViewModel.MinDepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialog();
                MaxFirstDate = ViewModel.MaxDepartureDate.Date.DateToTimestampMillisForAndroidDatePickerDialogMaxDate();
                base.OnClickFirstDateContainer(sender, eventArgs);
            });
        }

        protected override void OnClickSecondDateContainer(object sender, EventArgs args)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen) return;
                DpIsBusy = true;
                MinSecondDate = ViewModel.MinReturnDate.Date.DateToTimestampMillisForAndroidDatePickerDialog();
                MaxSecondDate = ViewModel.MaxReturnDate.Date.DateToTimestampMillisForAndroidDatePickerDialogMaxDate();
                base.OnClickSecondDateContainer(sender, args);
            });
        }

        protected override void SetFirstDate(DateTime dt)
        {
            // The bounds stored on the last tap act as the gate: a date outside
            // MinFirstDate..MaxFirstDate leaves the field, the view model and the text unchanged.
            if (!dt.InRange(MinFirstDate, MaxFirstDate)) return;

            // SpecifyKind only relabels the value as UTC without shifting the clock time, so the
            // 00:00 of a picked day stays 00:00.
            FirstDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            ViewModel.FormDepartureDate = FirstDate;
            PluginsValues.DepartureDate = FirstDate;
            SetTvFirstDateText();
        }

        protected override void SetSecondDate(DateTime dt)
        {
            if (!dt.InRange(MinSecondDate, MaxSecondDate)) return;
            // Same flow as SetFirstDate, for the return date: the range is checked against the
            // bounds set in OnClickSecondDateContainer, the kind is relabelled as UTC, and the
            // value is written to the field, the view model and PluginsValues before the text is
            // refreshed.
            SecondDate = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            ViewModel.FormReturnDate = SecondDate;
            PluginsValues.ReturnDate = SecondDate;
            SetTvSecondDateText();
        }

        #endregion
    }
}
