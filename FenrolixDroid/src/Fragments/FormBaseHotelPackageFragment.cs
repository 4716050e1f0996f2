/*
 * Builds the room counter and the travelers panel of a hotel-package form and keeps them in step
 * with the counts held on the form's view model. On resume the room picker gets its limits, value,
 * handler and label, and on pause its handler is detached. InitHotelTravelers rebuilds the
 * travelers panel with one picker per counted traveler type. Each picker's change handler updates
 * the matching type's Count and the view model total, adds or removes child-age rows, then
 * recounts adults and children and re-applies the min/max limits to every picker's buttons. A
 * touch released outside a panel collapses that panel.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Controls.NumberPicker;
using Fenrolix.Droid.Controls.NumberPicker.Enums;
using Fenrolix.Droid.Helpers;
using Fenrolix.Extensions;
using Fenrolix.Models;
using Fenrolix.ViewModels.Form;
using System;
using System.Linq;

namespace Fenrolix.Droid.Fragments
{
	public abstract class FormBaseHotelPackageFragment : FormBaseDatesChangeFragment
	{
		/// <summary>
		/// Used only to draw Ids for new child-age traveler entries, in the range 9000 to 89999
		/// because the upper bound of Next is exclusive.
		/// </summary>
		private readonly Random _rnd = new Random();

		/// <summary>
		/// Cached totals written by CountHotelTravelers; they feed both the header labels and the
		/// enabled state of every traveler picker's buttons.
		/// </summary>
		private int _adultsCount;
        private int _childrenCount;
        protected LinearLayout LRoomTravelersHeader;
        protected LinearLayout LAdultsAndChildrenContainer;
        protected SafeNumberPicker NumberPickerRoom;
        private TextView _tvAdultsLabel;
        private TextView _tvChildrenLabel;

        /// <summary>
        /// Null when the base view model is of another type, and most methods below return early in
        /// that case.
        /// </summary>
        public FormHotelPackageViewModel ViewModel => base.ViewModel as FormHotelPackageViewModel;

		public override void OnResume()
		{
			base.OnResume();
			// SetNumberPickerRoom reattaches the ValueChanged handler that OnPause cleared.
			SetNumberPickerRoom();
			HandleRoomsCountChange();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Stops room changes from reaching the view model while paused; OnResume attaches the
            // handler again.
            NumberPickerRoom.ValueChanged = null;
        }

        protected override void InitControls()
        {
            base.InitControls();
            if (InflatedView == null)
            {
                return;
            }

            NumberPickerRoom = InflatedView.FindViewById<SafeNumberPicker>(Resource.Id.number_picker_room);
            LAdultsAndChildrenContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_adults_and_children_container);

            // Runs after every layout pass and replaces the container's layout params, so the
            // travelers container keeps the room picker's current width.
            NumberPickerRoom.ViewTreeObserver.GlobalLayout += delegate
            {
                LAdultsAndChildrenContainer.LayoutParameters = new LinearLayout.LayoutParams(NumberPickerRoom.Width, ViewGroup.LayoutParams.WrapContent);
            };
        }

        protected void InitHotelTravelers()
        {
            if (ViewModel?.FormHotelTravelersTypes == null)
            {
                return;
            }

            if (LAdultsAndChildrenContainer == null)
            {
                return;
            }

            // Clearing first lets this method run again without a second panel being stacked;
            // counts are computed before SetTravelersCountLabels reads them below.
            LAdultsAndChildrenContainer.RemoveAllViews();
            CountHotelTravelers();

            // Inflated without a parent; its layout params are supplied when it is added at the
            // end.
            View inflatedView = Activity.LayoutInflater.Inflate(Resource.Layout.container_adults_children, null);
            TextView textView = inflatedView.FindViewById<TextView>(Resource.Id.tv_text);

            LRoomTravelersHeader = inflatedView.FindViewById<LinearLayout>(Resource.Id.l_room_travelers_header);
            LRoomTravelersContainer = inflatedView.FindViewById<LinearLayout>(Resource.Id.l_room_travelers_container);
            _tvAdultsLabel = inflatedView.FindViewById<TextView>(Resource.Id.tv_adults);
            _tvChildrenLabel = inflatedView.FindViewById<TextView>(Resource.Id.tv_children);

            textView.Text = ViewModel.TextTravelers;
            SetTravelersCountLabels();

            LRoomTravelersHeader.Click += delegate 
            {
                LRoomTravelersContainer.Visibility = LRoomTravelersContainer.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone;
            };

            // Child-age rows are skipped here and appended by the second loop, so they follow all
            // count pickers in the container.
            foreach (TravelerType travelerType in ViewModel.FormHotelTravelersTypes)
            {
                if (travelerType.IsChildAges)
                {
                    continue;
                }

                SafeNumberPicker safeNumberPicker = (SafeNumberPicker)Activity.LayoutInflater.Inflate(Resource.Layout.number_picker_layout, null);

                safeNumberPicker.SetMin(0);
                safeNumberPicker.SetUnit(1);
                // The attached object carries the traveler type back into ValueChangedNew, where
                // it is matched by Id.
                safeNumberPicker.SetId(new NumberPickerObject() { IdCollection = 0, TravelerType = travelerType });
                safeNumberPicker.SetValue(travelerType.Count);
                safeNumberPicker.SetLabel(travelerType.Title);
                SetHotelIncrementDecrementButtons(safeNumberPicker);

                safeNumberPicker.ValueChangedNew += delegate (int value, NumberPickerObject numberPickerObject, ActionEnum actionEnum)
                {
                    switch (actionEnum)
                    {
                        case ActionEnum.Increment:
                            ViewModel.FormHotelTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count++;
                                }
                            });
                            ViewModel.HotelTravelersCount++;
                            if (numberPickerObject.TravelerType.IsChild)
                            {
                                // A new age row is added only while rows are below
                                // MaxChildrenCount. It is numbered from the current row count, so
                                // with two age rows the new one is titled "Child 3 Age".
                                int existingChildren = ViewModel.FormHotelTravelersTypes.Count(t => t.IsChildAges);
                                if (existingChildren < ViewModel.MaxChildrenCount)
                                {
                                    // Passes doNotAdd false, unlike the loop below, which passes
                                    // true for entries already in the list.
                                    AddChildAgesTraveler(new TravelerType() { Id = _rnd.Next(9000, 90000), Count = 0, IdTravelerType = TravelerType.ChildAges, Title = $"Child {existingChildren + 1} Age" }, false);
                                }
                            }
                            break;
                        case ActionEnum.Decrement:
                            ViewModel.FormHotelTravelersTypes.ForEach(t =>
                            {
                                if (t.Id.Equals(numberPickerObject.TravelerType.Id))
                                {
                                    t.Count--;
                                }
                            });
                            ViewModel.HotelTravelersCount--;
                            if (numberPickerObject.TravelerType.IsChild)
                            {
                                RemoveChildAgesTraveler();
                            }
                            break;
                        default:
                            // Other actions change no counts, but the recount and button refresh
                            // below still run.
                            Log.Debug(Tag, actionEnum.ToString());
                            break;
                    }

                    if (numberPickerObject.TravelerType.IsChildAges)
                    {
                        return;
                    }
                    // Limits depend on totals across all types, so every count picker is
                    // re-evaluated, not only the one that changed. For example, with
                    // MaxAdultsCount 4 and four adults, increment is disabled on both the adult
                    // and senior pickers.
                    CountHotelTravelers();
                    SetTravelersCountLabels();

                    int childCount = LRoomTravelersContainer.ChildCount;
                    for (int i = 0; i < childCount; i++)
                    {
                        SafeNumberPicker safeNumberPickerChild = LRoomTravelersContainer.GetChildAt(i) as SafeNumberPicker;
                        // Child-age rows are left alone; only count pickers take the adult and
                        // child limits.
                        if (safeNumberPickerChild != null && !safeNumberPickerChild.GetObject().TravelerType.IsChildAges)
                        {
                            SetHotelIncrementDecrementButtons(safeNumberPickerChild);
                        }
                    }
                };
                LRoomTravelersContainer.AddView(safeNumberPicker);
            }

            foreach (TravelerType childAge in ViewModel.FormHotelTravelersTypes.Where(t => t.IsChildAges))
            {
                AddChildAgesTraveler(childAge, doNotAdd: true);
            }

            var param = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // SetMargins takes pixels, so the 6 is not scaled for screen density.
            param.SetMargins(0, 6, 0, 6);
            LAdultsAndChildrenContainer.AddView(inflatedView, param);
        }

        private void SetHotelIncrementDecrementButtons(SafeNumberPicker safeNumberPicker)
        {
            if (ViewModel == null || safeNumberPicker == null)
            {
                return;
            }

            // Adult and senior pickers share _adultsCount, and every other type uses
            // _childrenCount. For example, with MinAdultsCount 1 and one adult, decrement is
            // disabled on the adult picker.
            int count = safeNumberPicker.GetObject().TravelerType.IsAdultOrSenior ? _adultsCount : _childrenCount;
            bool decEnabled = safeNumberPicker.GetObject().TravelerType.IsAdultOrSenior ? count > ViewModel.MinAdultsCount : count > ViewModel.MinChildrenCount;
            bool incEnabled = safeNumberPicker.GetObject().TravelerType.IsAdultOrSenior ? count < ViewModel.MaxAdultsCount : count < ViewModel.MaxChildrenCount;

            safeNumberPicker.SetDecrementEnabled(decEnabled);
            safeNumberPicker.SetIncrementEnabled(incEnabled);
        }

        private void SetTravelersCountLabels()
        {
            // Shows the cached totals, so CountHotelTravelers must run before this for the text to
            // be current.
            ViewHelper.SetViewProperty(_tvAdultsLabel, nameof(_tvAdultsLabel.Text), $"Adults {_adultsCount}");
            ViewHelper.SetViewProperty(_tvChildrenLabel, nameof(_tvChildrenLabel.Text), $"Children {_childrenCount}");
        }

        private void CountHotelTravelers()
        {
            if (ViewModel == null)
            {
                return;
            }

            // Children are counted as the number of child-age rows plus every infant's Count, not
            // from the child type's own Count. Two age rows and one infant with Count 1 give 3. If
            // the list is null, _childrenCount keeps its previous value.
            _adultsCount = TravelerType.HotelAdultsSeniorCount(ViewModel.FormHotelTravelersTypes);
            if (ViewModel.FormHotelTravelersTypes != null)
            {
                _childrenCount = ViewModel.FormHotelTravelersTypes.Count(t => t.IsChildAges);
				ViewModel.FormHotelTravelersTypes.Where(t => t.IsInfant).ForEach(t => _childrenCount += t.Count);
            }
        }

        protected override void CheckNeedHideSoftKeyboard(MotionEvent ev)
        {
            base.CheckNeedHideSoftKeyboard(ev);

            // Only a released touch can collapse the panels.
            if (!ev.Action.Equals(MotionEventActions.Up))
            {
                return;
            }

            // Touches on the header are excluded so that the header's own Click toggle is not
            // immediately undone by this collapse.
            if (LRoomTravelersContainer != null)
            {
                bool isRoomTravelersHeaderTouched = ViewHelper.CheckIfViewIsTouched(LRoomTravelersHeader, ev);
                bool isRoomTravelersContainerTouched = ViewHelper.CheckIfViewIsTouched(LRoomTravelersContainer, ev);
                if (!isRoomTravelersHeaderTouched && !isRoomTravelersContainerTouched)
                {
                    LRoomTravelersContainer.Visibility = ViewStates.Gone;
                }
            }

            if (LTravelersContainer != null)
            {
                // The lay_select_people view is looked up on every event and treated like the
                // container itself, so touching either keeps LTravelersContainer open.
                bool isLaySelectPeopleTouched = ViewHelper.CheckIfViewIsTouched(InflatedView.FindViewById(Resource.Id.lay_select_people), ev);
                bool isLTravelersContainerTouched = ViewHelper.CheckIfViewIsTouched(LTravelersContainer, ev);
                if (!isLaySelectPeopleTouched && !isLTravelersContainerTouched)
                {
                    LTravelersContainer.Visibility = ViewStates.Gone;
                }
            }
        }

		/// <summary>
		/// Changes the room count through the view model, then rederives the button state from
		/// FormRoomCount rather than from value. The label is set separately by
		/// HandleRoomsCountChange.
		/// </summary>
		protected void NumberPickerRoomValueChanged(int value, ActionEnum actionEnum)
		{
            if (ViewModel == null)
            {
                return;
            }

            switch (actionEnum)
			{
				case ActionEnum.Increment:
				    ViewModel.IncreaseRoomsCount();
					break;
				case ActionEnum.Decrement:
					ViewModel.DecreaseRoomsCount();
					break;
				default:
					Log.Debug(Tag, actionEnum.ToString());
					break;
			}

			SetNumberPickerRoomPlusMinusEnabled();
		}

		protected void SetNumberPickerRoom()
		{
            if (ViewModel == null || NumberPickerRoom == null)
            {
                return;
            }

			// Limits are set before the value. The handler is cleared before it is added, so
			// repeated calls leave exactly one subscription.
			NumberPickerRoom.SetMax(ViewModel.MaxRoomCount);
			NumberPickerRoom.SetMin(ViewModel.MinRoomCount);
			NumberPickerRoom.SetUnit(1);
			NumberPickerRoom.SetValue(ViewModel.FormRoomCount);

		    NumberPickerRoom.ValueChanged = null;
            NumberPickerRoom.ValueChanged += NumberPickerRoomValueChanged;

			SetNumberPickerRoomPlusMinusEnabled();
		}

		private void SetNumberPickerRoomPlusMinusEnabled()
		{
            if (ViewModel == null || NumberPickerRoom == null)
            {
                return;
            }

			// With MinRoomCount 1, MaxRoomCount 4 and FormRoomCount 4, increment is disabled and
			// decrement stays enabled.
			NumberPickerRoom.SetIncrementEnabled(ViewModel.FormRoomCount < ViewModel.MaxRoomCount);
			NumberPickerRoom.SetDecrementEnabled(ViewModel.FormRoomCount > ViewModel.MinRoomCount);
		}

		protected void HandleRoomsCountChange()
		{
            if (ViewModel == null || NumberPickerRoom == null)
            {
                return;
            }

            // Only counts above 1 get the plural text, so 0 and 1 both show TextRoom.
            NumberPickerRoom.SetLabel(ViewModel.FormRoomCount > 1 ? ViewModel.TextRooms : ViewModel.TextRoom);
		}
    }
}
