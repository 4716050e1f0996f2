/*
 * Abstract fragment that ties the inherited departure and return date pickers to a
 * FormHotelViewModel. A click on a date container is queued. It is skipped while a picker is busy
 * or the form is off screen; otherwise it takes the allowed range from the view model before the
 * base method opens the picker. A picked date comes back through SetFirstDate or SetSecondDate.
 * These drop out-of-range values and write accepted ones to the field, the view model and
 * PluginsValues.
 */
using System;
using System.ComponentModel;
using Android.Widget;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Form;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormHotelDatesChangeFragment : FormBaseHotelPackageFragment
    {
        /// <summary>
        /// The as cast yields null for any other view model type, and the date methods below
        /// dereference it without a check.
        /// </summary>
        public new FormHotelViewModel ViewModel => base.ViewModel as FormHotelViewModel;

        protected override void InitControls()
        {
            base.InitControls();

            if (InflatedView == null)
            {
                return;
            }

            FirstDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.FirstDateContainer);
            TvFirstDate = InflatedView.FindViewById<TextView>(Resource.Id.TvFirstDate);
            SecondDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.SecondDateContainer);
            TvSecondDate = InflatedView.FindViewById<TextView>(Resource.Id.TvSecondDate);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            // Copied before the base call, so the base method already sees the current FirstDate
            // and SecondDate.
            FirstDate = ViewModel.FormDepartureDate;
            SecondDate = ViewModel.FormReturnDate;

            base.InitControlPropertiesFromViewModel();
        }

        protected override void ViewModelOnPropertyChanged(object sender ,PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender ,args);

            // Only return-date changes are mirrored; a departure change raised by the view model
            // leaves FirstDate as it was.
            if (args.PropertyName.Equals(nameof(FormHotelViewModel.FormReturnDate)))
            {
                SecondDate = ViewModel.FormReturnDate;
                SetTvSecondDateText();
            }
        }

        protected override void OnClickFirstDateContainer(object sender, EventArgs eventArgs)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen)
                {
                    return;
                }
                // Set before the picker opens, so another tap queued in the meantime stops at the
                // guard above.
                DpIsBusy = true;
                
                // Only the calendar date is kept, converted to a millisecond timestamp; the
                // maximum goes through a separate helper variant.
                MinFirstDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinDepartureDate.Date);
                MaxFirstDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxDepartureDate.Date);
                base.OnClickFirstDateContainer(sender, eventArgs);
            });
        }

        protected override void OnClickSecondDateContainer(object sender, EventArgs eventArgs)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen)
                {
                    return;
                }
                DpIsBusy = true;

                MinSecondDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinReturnDate.Date);
                MaxSecondDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxReturnDate.Date);
                base.OnClickSecondDateContainer(sender, eventArgs);
            });
        }

        protected override void SetFirstDate(DateTime dt)
        {
            // Rejects dates outside the limits set on the last click, leaving the view model
            // untouched.
            if (!dt.InRange(MinFirstDate, MaxFirstDate))
            {
                return;
            }

            // Kind is forced to Local before the same value is stored in the field, the view model
            // and PluginsValues.
            FirstDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            ViewModel.FormDepartureDate = FirstDate;
            PluginsValues.DepartureDate = FirstDate;
            SetTvFirstDateText();
        }

        protected override void SetSecondDate(DateTime dt)
        {
            if (!dt.InRange(MinSecondDate, MaxSecondDate))
            {
                return;
            }

            SecondDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            ViewModel.FormReturnDate = SecondDate;
            PluginsValues.ReturnDate = SecondDate;
            SetTvSecondDateText();
        }
    }
}
