/*
 * Base for form screens with two date fields, each picked from a calendar. Tapping a field's
 * container opens an inline FenrolixDatePicker inside ContainerCalendar, or a
 * FenrolixDatePickerDialog on Lollipop or on devices flagged by IsBrokenSamsungDevice. The inline
 * picker reports through OnDateChanged, which routes the date by the picker's DateMode to an empty
 * virtual setter that subclasses override, then closes the calendar. The dialog reports through
 * OnLollipopFirstDateSet or OnLollipopSecondDateSet, which call SetFirstDate or SetSecondDate
 * directly.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Enums;
using Fenrolix.Droid.Helpers;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormBaseDatesChangeFragment : FormBaseWebViewFragment, DatePicker.IOnDateChangedListener
    {
        protected TextView TvFirstDate, TvSecondDate;
        protected RelativeLayout FirstDateContainer, SecondDateContainer;
        /// <summary>
        /// These seed the day each picker opens on, and are the values SetTvFirstDateText and
        /// SetTvSecondDateText format for display.
        /// </summary>
        protected DateTime FirstDate, SecondDate;
        /// <summary>
        /// Passed unchanged to DatePicker.MinDate and MaxDate, which Android reads as milliseconds
        /// since the Unix epoch.
        /// </summary>
        protected long MinFirstDate, MinSecondDate, MaxFirstDate, MaxSecondDate;

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so monthOfYear 11 becomes month 12; an impossible
            // day would make this constructor throw.
            var chosenDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            // Only a FenrolixDatePicker carries a DateMode; a plain DatePicker sets no field and
            // just closes the calendar.
            if (view is FenrolixDatePicker)
            {
				var dateMode = (view as FenrolixDatePicker).DateMode;
                switch (dateMode)
                {
                    // Hotel modes are accepted but set no date here; the calendar still closes
                    // below.
                    case DateMode.HotelCheckIn:
                    case DateMode.HotelCheckOut:
                        break;
                    case DateMode.CarPickUp:
                    case DateMode.PackageDeparture:
                        SetFirstDate(chosenDate);
                        break;
                    case DateMode.CarDropOff:
                    case DateMode.PackageReturn:
                        SetSecondDate(chosenDate);
                        break;
					case DateMode.Flight1Departure:
						SetFlight1DepartureDate(chosenDate);
                        break;
					case DateMode.Flight1Return:
						SetFlight1ReturnDate(chosenDate);
                        break;
					case DateMode.Flight2Departure:
						SetFlight2DepartureDate(chosenDate);
                        break;
					case DateMode.Flight3Departure:
						SetFlight3DepartureDate(chosenDate);
                        break;
					case DateMode.Flight4Departure:
						SetFlight4DepartureDate(chosenDate);
                        break;
					case DateMode.Flight5Departure:
						SetFlight5DepartureDate(chosenDate);
                        break;
                    // Modes with no case are only logged, so the pick is dropped.
                    default:
                        Log.Debug(Tag, dateMode.ToString());
                        break;
                }
            }

            // Runs after every change, whatever the mode, so the inline calendar closes after a
            // single pick.
            DismissContainerCalendar();
        }

		/// <summary>
		/// Fills both date labels after base initialization, so they show FirstDate and SecondDate
		/// as they stand.
		/// </summary>
		protected override void InitControlPropertiesFromViewModel()
		{
			base.InitControlPropertiesFromViewModel();
			SetTvFirstDateText();
			SetTvSecondDateText();
		}

		protected override void SetEventHandlers()
		{
			base.SetEventHandlers();
			SetClickEventHandler(FirstDateContainer, OnClickFirstDateContainer);
			SetClickEventHandler(SecondDateContainer, OnClickSecondDateContainer);
		}

		/// <summary>
		/// Removes the same handler methods that SetEventHandlers attached to the two containers.
		/// </summary>
		protected override void UnsetEventHandlers()
		{
			base.UnsetEventHandlers();
			UnsetClickEventHandler(FirstDateContainer, OnClickFirstDateContainer);
            UnsetClickEventHandler(SecondDateContainer, OnClickSecondDateContainer);
        }

		protected virtual void OnClickFirstDateContainer(object sender, EventArgs eventArgs)
		{
			// The check matches Lollipop exactly, not later versions. Otherwise the CarPickUp mode
			// makes OnDateChanged send the pick to SetFirstDate.
			if (Build.VERSION.SdkInt == BuildVersionCodes.Lollipop || Fenrolix.Droid.Helpers.AndroidPlatformDetails.IsBrokenSamsungDevice())
			{
				CreateAndShowFirstDatePickerLollipop();
			}
            else
            {
                CreateAndShowFirstDatePicker(DateMode.CarPickUp);
			}
		}

		protected virtual void OnClickSecondDateContainer(object sender, EventArgs eventArgs)
		{
			if (Build.VERSION.SdkInt == BuildVersionCodes.Lollipop || Fenrolix.Droid.Helpers.AndroidPlatformDetails.IsBrokenSamsungDevice())
			{
				CreateAndShowSecondDatePickerLollipop();
			}
			else
			{
				// CarDropOff makes OnDateChanged send the pick to SetSecondDate.
				CreateAndShowSecondDatePicker(DateMode.CarDropOff);
			}
		}

		protected void OnLollipopFirstDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			// Clears the busy flag before storing the date, which the dialog's dismiss handler
			// also does, covering both set and cancel.
			DpIsBusy = false;
			var chosenDate = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
			SetFirstDate(chosenDate);
		}

		protected void OnLollipopSecondDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			DpIsBusy = false;
			var chosenDate = new DateTime(e.Year, e.Month + 1, e.DayOfMonth);
			SetSecondDate(chosenDate);
		}

        /// <summary>
        /// These hooks do nothing here; a subclass that doesn't override one leaves that pick
        /// unstored.
        /// </summary>
        protected virtual void SetFirstDate(DateTime dt)
		{
            
		}
		protected virtual void SetSecondDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight5DepartureDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight4DepartureDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight3DepartureDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight2DepartureDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight1ReturnDate(DateTime dt)
		{
            
		}
		protected virtual void SetFlight1DepartureDate(DateTime dt)
		{
            
		}
        
		protected void CreateAndShowFirstDatePickerLollipop()
		{
			InitDatePickerDialog(FirstDate, MinFirstDate, MaxFirstDate, OnLollipopFirstDateSet);
		}

		protected void CreateAndShowFirstDatePicker(DateMode dateMode)
        {
			InitFenrolixDatePicker(FirstDate, dateMode, MinFirstDate, MaxFirstDate);
		}

		protected void CreateAndShowSecondDatePickerLollipop()
		{
			InitDatePickerDialog(SecondDate, MinSecondDate, MaxSecondDate, OnLollipopSecondDateSet);
		}

		protected void CreateAndShowSecondDatePicker(DateMode dateMode)
        {
			InitFenrolixDatePicker(SecondDate, dateMode, MinSecondDate, MaxSecondDate);
		}

		protected void SetTvFirstDateText()
		{
			ViewHelper.SetViewProperty(TvFirstDate, "Text", DateTimeExtensions.ConvertToDeviceDateFormat(FirstDate));
		}

		protected void SetTvSecondDateText()
		{
			ViewHelper.SetViewProperty(TvSecondDate, "Text", DateTimeExtensions.ConvertToDeviceDateFormat(SecondDate));
		}


		/// <summary>
		/// Unlike the click handlers, this branch checks only for Lollipop, and the callback is
		/// used only on the dialog path.
		/// </summary>
		protected void InitDatePicker(DateTime dateTime, DateMode dateMode, long minDate, long maxDate, EventHandler<DatePickerDialog.DateSetEventArgs> callback)
		{
			if (Build.VERSION.SdkInt == BuildVersionCodes.Lollipop)
			{
				InitDatePickerDialog(dateTime, minDate, maxDate, callback);
			}
			else
			{
				InitFenrolixDatePicker(dateTime, dateMode, minDate, maxDate);                
			}
		}
		protected void InitFenrolixDatePicker(DateTime dateTime, DateMode dateMode, long min, long max)
		{
			var datePicker = new FenrolixDatePicker(Activity);
			// Init takes a zero-based month, hence Month - 1, and registers this fragment so
			// OnDateChanged receives changes. DateMode is read only when a change arrives, so
			// setting it after Init still takes effect.
			datePicker.Init(dateTime.Year, dateTime.Month - 1, dateTime.Day, this);
			datePicker.DateMode = dateMode;
			datePicker.MinDate = min;
			datePicker.MaxDate = max;
			var lp = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			// Each call adds a new picker view to ContainerCalendar and makes the container
			// visible.
			ContainerCalendar.AddView(datePicker, lp);
            ContainerCalendar.Visibility = ViewStates.Visible;
		}

		protected void InitDatePickerDialog(DateTime dateTime, long min, long max, EventHandler<DatePickerDialog.DateSetEventArgs> callback)
		{
			var dateDialog = new FenrolixDatePickerDialog(Activity, callback, dateTime.Year, dateTime.Month - 1, dateTime.Day);
			// Clears the busy flag on any dismissal, including a cancel where no date-set callback
			// runs.
			dateDialog.DismissEvent += (o, args) =>
			{
				DpIsBusy = false;
			};
			// The limits are applied to the dialog's picker before Show, so out-of-range days
			// can't be chosen.
			dateDialog.DatePicker.MinDate = min;
			dateDialog.DatePicker.MaxDate = max;
			dateDialog.Show();
		}
	}
}
