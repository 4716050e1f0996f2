/*
 * Abstract fragment that binds the inherited pair of date pickers to a FormPackageViewModel's
 * departure and return dates. Each container click runs through the action queue and returns early
 * if a picker is already busy or the form is off screen. Otherwise it loads the min and max dates
 * from the view model as timestamps before the base opens the picker. SetFirstDate and
 * SetSecondDate accept only dates within those limits and push them to the fragment, the view
 * model and PluginsValues.
 */
using System;
using System.ComponentModel;
using Android.Widget;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Form;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormPackageDatesChangeFragment : FormBaseHotelPackageFragment
    {
        public new FormPackageViewModel ViewModel
        {
            // Null when the bound view model is not a FormPackageViewModel; the members that read
            // dates use it without a null check.
            get { return base.ViewModel as FormPackageViewModel; }
        }

        protected override void InitControls()
        {
            base.InitControls();

            if (InflatedView == null)
            {
                return;
            }

            TvFirstDate = InflatedView.FindViewById<TextView>(Resource.Id.TvFirstDate);
            TvSecondDate = InflatedView.FindViewById<TextView>(Resource.Id.TvSecondDate);
            SecondDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.SecondDateContainer);
            FirstDateContainer = InflatedView.FindViewById<RelativeLayout>(Resource.Id.FirstDateContainer);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            // Assigned ahead of the base call, so the base method runs with the view model's
            // dates.
            FirstDate = ViewModel.FormDepartureDate;
            SecondDate = ViewModel.FormReturnDate;

            base.InitControlPropertiesFromViewModel();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // Only FormReturnDate triggers a refresh here; other properties, including
            // FormDepartureDate, are left to the base handler.
            if (args.PropertyName.Equals(nameof(FormPackageViewModel.FormReturnDate)))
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

                // Marked busy before the base call, so a repeated tap is ignored until the flag is
                // cleared.
                DpIsBusy = true;
                        
                MinFirstDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinDepartureDate.Date);
                MaxFirstDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxDepartureDate.Date);
                base.OnClickFirstDateContainer(sender, eventArgs);
            });
        }

        protected override void OnClickSecondDateContainer(object sender, EventArgs args)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (DpIsBusy || !FormOnScreen)
                {
                    return;
                }

                DpIsBusy = true;

                MinSecondDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialog(ViewModel.MinReturnDate.Date);
                // The maximum goes through the MaxDate helper variant while the minimum uses the
                // plain one; both take the date part only.
                MaxSecondDate = DateTimeHelper.DateToTimestampMillisForAndroidDatePickerDialogMaxDate(ViewModel.MaxReturnDate.Date);
                base.OnClickSecondDateContainer(sender, args);
            });
        }

        protected override void SetFirstDate(DateTime dt)
        {
            if (!dt.InRange(MinFirstDate, MaxFirstDate))
            {
                return;
            }

            FirstDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            ViewModel.FormDepartureDate = FirstDate;
            PluginsValues.DepartureDate = FirstDate;
            SetTvFirstDateText();
        }

        protected override void SetSecondDate(DateTime dt)
        {
            // Out-of-range dates return early, so nothing reaches the view model or PluginsValues.
            if (!dt.InRange(MinSecondDate, MaxSecondDate))
            {
                return;
            }

            // Stored with Local kind, so the field, the view model and PluginsValues all get the
            // same value.
            SecondDate = DateTime.SpecifyKind(dt, DateTimeKind.Local);
            ViewModel.FormReturnDate = SecondDate;
            PluginsValues.ReturnDate = SecondDate;
            SetTvSecondDateText();
        }
    }
}
