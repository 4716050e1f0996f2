/*
 * Drives the package-search form for flight plus hotel, flight plus hotel plus car, and flight
 * plus car, placed inside the container the base form fragment provides. Origin and destination
 * autocomplete fields are bound two-way to FormPackageViewModel and their label texts one-way; a
 * picked airport flows through SetViewModelOriginParams or SetViewModelDestinationParams into the
 * view model and back to the field. Three tabs share one touch handler that sets FormPackageType
 * and shows or hides the matching sections, and PerformInitialActions replays a tap on the stored
 * type. Spinner lists come from PackageStartSettingsStore, traveler number pickers are built from
 * the view model, and both are rebuilt whenever the view model raises OnFormParamsUpdated.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using MvvmCross;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Controls.NumberPicker;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.EventArguments;
using Fenrolix.Helpers;
using Fenrolix.Models;
using Fenrolix.Models.Form;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Start;
using static Android.Views.MotionEvent;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, true)]
    public class FormPackageFragment : FormPackageDatesChangeFragment
    {
		TextView _btnFlightCar;
		TextView _btnFlightHotel;
		TextView _btnFlightHotelCar;
		/// <summary>
		/// Titles shown by the car type spinner; the ItemSelected handlers look a title up by
		/// position, so each of these string arrays must be rebuilt together with the adapter that
		/// shows it.
		/// </summary>
		string[] _carTypes;
		string[] _driverAges;
		/// <summary>
		/// The destination field uses an airport-and-city adapter, while the origin field uses the
		/// airport-only adapter in _originAdapter.
		/// </summary>
		AirportAndCityAdapter _destinationAdapter;
		DelayAutoCompleteTextView _editDestination;
		DelayAutoCompleteTextView _editOrigin;
		string[] _flightClasses;
		ImageView _imgDestinationClear;
		ImageView _imgOriginClear;
		LinearLayout _lAdultsAndChildrenLayout;
		LinearLayout _lCarTypeContainer;
		LinearLayout _lDriverAgeContainer;
		LinearLayout _lFlightClassContainer;
		FrameLayout _lOriginContainer;
		LinearLayout _lRoomsContainer;
		LinearLayout _lTravelersLayout;
		/// <summary>
		/// Receives draw order 0, 1 or 2 from BtnTravelTypeOnTouch, one value per package tab.
		/// </summary>
		OrderLayoutPackage _olPackage;
		AirportAdapter _originAdapter;
		Spinner _spinnerCarType;
		Spinner _spinnerDriverAge;
		Spinner _spinnerFlightClass;
		TextView _tvLabelDepartureDate;
		TextView _tvLabelReturnDate;
		/// <summary>
		/// Both history icons share one click handler, so either one opens the same history view.
		/// </summary>
		ImageView _imageHistorryButton;
		ImageView _imageHistorryButtonFlight;

		/// <summary>
		/// Detaches the form-update handler that OnResume attaches, so updates raised while the
		/// fragment is paused do not rebuild its views.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();

			if (ViewModel != null)
			{
				ViewModel.OnFormParamsUpdated -= ViewModelOnFormParamsUpdated;
			}
		}

		public override async void OnResume()
		{
			// base.OnResume runs before the await, as Android requires. Settings are loaded before
			// the update is raised so the spinner lists built from PackageStartSettingsStore have
			// data; ConfigureAwait(true) keeps the rest of the method on the UI thread. Because the
			// method is async void, an exception here is not observed by the caller.
			base.OnResume();

			if (ViewModel == null)
			{
				return;
			}

			// Subscribed here, before the await, and removed in OnPause, so the handler is
			// attached once per visible period. Subscribing twice without the matching removal
			// would run InitTravelers and SetSpinners twice per update.
			ViewModel.OnFormParamsUpdated += ViewModelOnFormParamsUpdated;
			await PackageStartSettingsStore.Instance.GetSetingsAsync().ConfigureAwait(true);
			ViewModel.AfterPropertyChangedEventSet();
		}

		/// <summary>
		/// Re-applies a stored query: replays the package-type tab, restores the room picker,
		/// re-adds the adapters' single-result callbacks and rebuilds the traveler pickers.
		/// </summary>
		protected override void RestoreQueryAction()
		{
			base.RestoreQueryAction();

			PerformInitialActions();
			SetNumberPickerRoom();
			SetOriginAdapterEvents();
			SetDestinationAdapterEvents();
			InitTravelers();
		}

		/// <summary>
		/// Adds the package form layout under LFormContainer after the base layouts are inflated.
		/// </summary>
		protected override void InflateLayouts()
		{
			base.InflateLayouts();

			// With a null root the layout's own root parameters are not applied, which is why
			// explicit MatchParent parameters are built and passed to AddView.
			View innerView = Activity.LayoutInflater.Inflate(Resource.Layout.content_form_package, null);
			var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
				ViewGroup.LayoutParams.MatchParent);
			LFormContainer.AddView(innerView, layoutParams);
		}

        /// <summary>
        /// Caches every view this fragment uses. FindViewById returns null for an id not present in
        /// the inflated tree, and several later methods use these fields without a null check.
        /// </summary>
        protected override void InitControls()
		{
			base.InitControls();

			_editOrigin = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.e_picker_from);
			_imgOriginClear = InflatedView.FindViewById<ImageView>(Resource.Id.img_package_from_clear);
			_editDestination = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.e_picker_to);
			_imgDestinationClear = InflatedView.FindViewById<ImageView>(Resource.Id.img_package_to_clear);
            _spinnerCarType = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_car_type);
            _spinnerDriverAge = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_driver_age);
            _spinnerFlightClass = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_flightclass);
            _lOriginContainer = InflatedView.FindViewById<FrameLayout>(Resource.Id.l_package_from);
			_lFlightClassContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_flightclass);
			_lRoomsContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_rooms);
			_lDriverAgeContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_driver_age);
			_lCarTypeContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_car_type);
			_lAdultsAndChildrenLayout = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_package_guests);
            _lTravelersLayout = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_flight_package_guests);
			_olPackage = InflatedView.FindViewById<OrderLayoutPackage>(Resource.Id.l_package_order);
			_btnFlightHotelCar = InflatedView.FindViewById<TextView>(Resource.Id.t_package_flight_hotel_car);
			_btnFlightHotel = InflatedView.FindViewById<TextView>(Resource.Id.t_package_flight_hotel);
			_btnFlightCar = InflatedView.FindViewById<TextView>(Resource.Id.t_package_flight_car);
            _imageHistorryButton = InflatedView.FindViewById<ImageView>(Resource.Id.h_last_search_trip);
            _imageHistorryButtonFlight = InflatedView.FindViewById<ImageView>(Resource.Id.h_last_search_flight);
            // Assigns the inherited container that InitTravelers fills with number pickers and
            // that OnClickTravelersHeader shows or hides.
            LTravelersContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.l_flight_hospitality_travelers_container);            
		}

		protected override void InitControlProperties()
		{
			base.InitControlProperties();

            SetImgWhereResource(Resource.Drawable.ic_package);
			SwitchVisibilityImgDestinationClear();
			SwitchVisibilityImgOriginClear();
		}

		/// <summary>
		/// Fills controls from the view model. The edit fields and spinners are set up before the
		/// tab titles and traveler pickers; the tabs then start with flight plus hotel plus car
		/// drawn as selected until PerformInitialActions replays the stored type.
		/// </summary>
		protected override void InitControlPropertiesFromViewModel()
		{
			base.InitControlPropertiesFromViewModel();

			InitHotelTravelers();
			InitEditOrigin();
			InitEditDestination();
			SetSpinners();

			_btnFlightHotelCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_select);
			// Tab titles come from PackageTypesList by index: flight-hotel-car takes index 1,
			// flight-hotel index 0 and flight-car index 2.
			_btnFlightHotelCar.Text = Constants.PackageTypesList[1].Title;
			_btnFlightHotel.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_middle);
			_btnFlightHotel.Text = Constants.PackageTypesList[0].Title;
			_btnFlightCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_last);
			_btnFlightCar.Text = Constants.PackageTypesList[2].Title;
			InitTravelers();
		}

		/// <summary>
		/// Binds the two autocomplete fields two-way, so typed text writes FormOrigin and
		/// FormDestination, and binds the date, car type, driver age and traveler labels one-way.
		/// Nothing is bound when InflatedView is null.
		/// </summary>
		protected override void InitBindings()
		{
			base.InitBindings();

			if (InflatedView == null)
			{
				return;
			}
			MvxFluentBindingDescriptionSet<FormPackageFragment, FormPackageViewModel> bindingSet =
				this.CreateBindingSet<FormPackageFragment, FormPackageViewModel>();
			bindingSet.Bind(_editOrigin).For(v => v.Text).To(vm => vm.FormOrigin).Mode(MvxBindingMode.TwoWay);
            bindingSet.Bind(_editDestination).For(v => v.Text).To(vm => vm.FormDestination).Mode(MvxBindingMode.TwoWay);
            // The departure and return labels are looked up here, not in InitControls, and
            // HotelCarButtonClick writes to them, so it needs this method to have run first.
            _tvLabelDepartureDate = InflatedView.FindViewById<TextView>(Resource.Id.tv_hospitality_check_in);
            bindingSet.Bind(_tvLabelDepartureDate).For(v => v.Text).To(vm => vm.TextDeparture).Mode(MvxBindingMode.OneWay);
            _tvLabelReturnDate = InflatedView.FindViewById<TextView>(Resource.Id.tv_hospitality_check_out);
            bindingSet.Bind(_tvLabelReturnDate).For(v => v.Text).To(vm => vm.TextReturn).Mode(MvxBindingMode.OneWay);                        
			bindingSet.Bind(InflatedView.FindViewById<TextView>(Resource.Id.txt_rent_car_type_label))
				.For(v => v.Text).To(vm => vm.TextCarType).Mode(MvxBindingMode.OneWay);
			bindingSet.Bind(InflatedView.FindViewById<TextView>(Resource.Id.txt_car_driver_age_label))
				.For(v => v.Text).To(vm => vm.TextDriversAge).Mode(MvxBindingMode.OneWay);
            bindingSet.Bind(InflatedView.FindViewById<TextView>(Resource.Id.txt_flight_travelers_and_class_of_serivce))
				.For(v => v.Text).To(vm => vm.TextTravelers).Mode(MvxBindingMode.OneWay);
			bindingSet.Apply();
		}

		/// <summary>
		/// Matches view model property names as string literals, so renaming FormRoomCount,
		/// FormOrigin or FormDestination in the view model silently stops these reactions.
		/// </summary>
		protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			base.ViewModelOnPropertyChanged(sender, args);

			if (args.PropertyName.Equals("FormRoomCount"))
			{
				HandleRoomsCountChange();
			}

			else if (args.PropertyName.Equals("FormOrigin"))
			{
				SwitchVisibilityImgOriginClear();
			}
            else if (args.PropertyName.Equals("FormDestination"))
			{
				SwitchVisibilityImgDestinationClear();
			}
        }

        /// <summary>
        /// Every subscription added here has a matching removal in UnsetEventHandlers. The flight
        /// class spinner is absent from both, because SetSpinnerClassOfService attaches its
        /// handler.
        /// </summary>
        protected override void SetEventHandlers()
		{
            base.SetEventHandlers();

            SetEditOriginEvents();
			SetOriginAdapterEvents();
			SetEditDestinationEvents();
			SetDestinationAdapterEvents();
			SetCarTypeEvents();
			SetDriverAgeEvents();
			SetClickEventHandler(Resource.Id.l_flight_hospitality_travelers_container_header, OnClickTravelersHeader);
			SetClickEventHandler(_imgOriginClear, OnClickClearOrigin);
			SetClickEventHandler(_imgDestinationClear, OnClickClearDestination);
			// All three tabs share one handler, which tells them apart by view id.
			_btnFlightHotelCar.Touch += BtnTravelTypeOnTouch;
			_btnFlightHotel.Touch += BtnTravelTypeOnTouch;
			_btnFlightCar.Touch += BtnTravelTypeOnTouch;
            _imageHistorryButton.Click += _imageHistorryButton_Click;
            _imageHistorryButtonFlight.Click += _imageHistorryButton_Click;

		}

        /// <summary>
        /// Shared click handler for both history icons.
        /// </summary>
        void _imageHistorryButton_Click(object sender, EventArgs e)
        {
            ViewModel.OpenHistory();      
        }


        protected override void UnsetEventHandlers()
		{
            base.UnsetEventHandlers();

            UnsetEditOriginEvents();
			UnsetOriginAdapterEvents();
			UnsetEditDestinationEvents();
			UnsetDestinationAdapterEvents();
			UnsetCarTypeEvents();
			UnsetDriverAgeEvents();
			UnsetClickEventHandler(Resource.Id.l_flight_hospitality_travelers_container_header, OnClickTravelersHeader);
			UnsetClickEventHandler(_imgOriginClear, OnClickClearOrigin);
			UnsetClickEventHandler(_imgDestinationClear, OnClickClearDestination);
			_btnFlightHotelCar.Touch -= BtnTravelTypeOnTouch;
			_btnFlightHotel.Touch -= BtnTravelTypeOnTouch;
			_btnFlightCar.Touch -= BtnTravelTypeOnTouch;
            _imageHistorryButton.Click -= _imageHistorryButton_Click;
            _imageHistorryButtonFlight.Click -= _imageHistorryButton_Click;

		}

		/// <summary>
		/// Builds a synthetic Up event at (0,0), stamped 100 ms after its down time, and dispatches
		/// it to the tab for the stored FormPackageType, so the tab selection takes the same path
		/// as a real tap. For example, FlightCar goes to _btnFlightCar, and BtnTravelTypeOnTouch
		/// then hides the flight class, rooms and guests sections. An unknown type is only logged.
		/// </summary>
		protected override void PerformInitialActions()
		{
			base.PerformInitialActions();

			long downTime = SystemClock.UptimeMillis();
			long eventTime = SystemClock.UptimeMillis() + 100;
			// Obtain is MotionEvent.Obtain, reached through the static using; the trailing 0 is
			// the meta state.
			var newMotionEvent = Obtain(downTime, eventTime, MotionEventActions.Up, 0, 0, 0);
			int formPackageType = ViewModel.FormPackageType;

			switch (formPackageType)
			{
				case PackageType.FlightAccom:
					_btnFlightHotel.DispatchTouchEvent(newMotionEvent);
					break;
				case PackageType.FlightCarAccom:
					_btnFlightHotelCar.DispatchTouchEvent(newMotionEvent);
					break;
				case PackageType.FlightCar:
					_btnFlightCar.DispatchTouchEvent(newMotionEvent);
					break;
				default:
					Log.Debug(Tag, formPackageType.ToString());
					break;
			}
		}

		protected override void CheckNeedHideSoftKeyboard(MotionEvent ev)
		{
			base.CheckNeedHideSoftKeyboard(ev);

			bool isOriginTouched = ViewHelper.CheckIfViewIsTouched(_editOrigin, ev);
			bool isDestinationTouched = ViewHelper.CheckIfViewIsTouched(_editDestination, ev);

			// The keyboard stays up when the touch lands on either field; a touch elsewhere hides
			// it on Up.
			if (isOriginTouched || isDestinationTouched) return;

			if (ev.Action.Equals(MotionEventActions.Up))
			{
				HideSoftKeyboard();
			}
		}

		/// <summary>
		/// Called from InitControlPropertiesFromViewModel and again on every form update. Each
		/// title array is rebuilt from the store's current list before its spinner gets a fresh
		/// adapter, which keeps positions and titles in step.
		/// </summary>
		void SetSpinners()
		{
			_carTypes = PackageStartSettingsStore.Instance.CarTypeList.Select(c => c.Title)
				.ToArray();
			SetSpinnerCarType();

			_driverAges = PackageStartSettingsStore.Instance.DriversAgesList.Select(c => c.Title)
				.ToArray();
			SetSpinnerDriverAge();

			_flightClasses = PackageStartSettingsStore.Instance.ClassOfServiceList.Select(s => s.Title)
                .ToArray();
			SetSpinnerClassOfService();
		}

		/// <summary>
		/// Gives the car type spinner a new adapter over _carTypes and restores the selection by
		/// looking up the view model's current car type title in that adapter.
		/// </summary>
		void SetSpinnerCarType()
		{
			var adapter = new StringArrayAdapter(Activity, Resource.Layout.spinner_row_selected, _carTypes);
			adapter.SetDropDownViewResource(Resource.Layout.spinner_row_dropdown);
            _spinnerCarType.Adapter = adapter;
			int itemSelectedPosition = adapter.GetPosition(ViewModel.FormCarTypeModels);
            _spinnerCarType.SetSelection(itemSelectedPosition);
            // This handler is attached here and again in SetCarTypeEvents. SetSpinners runs again
            // on every form update, so it is detached first to be attached only once here.
            _spinnerCarType.ItemSelected -= SpinnerCarTypeOnItemSelected;
            _spinnerCarType.ItemSelected += SpinnerCarTypeOnItemSelected;
		}

		/// <summary>
		/// Same steps as the car type spinner, using the class-of-service list and
		/// FormClassOfService.
		/// </summary>
		void SetSpinnerClassOfService()
		{
			var adapter = new StringArrayAdapter(Activity, Resource.Layout.spinner_row_selected, _flightClasses);
			adapter.SetDropDownViewResource(Resource.Layout.spinner_row_dropdown);
            _spinnerFlightClass.Adapter = adapter;
			int itemSelectedPosition = adapter.GetPosition(ViewModel.FormClassOfService);
            _spinnerFlightClass.SetSelection(itemSelectedPosition);
            _spinnerFlightClass.ItemSelected -= SpinnerFlightClassOnItemSelected;
            _spinnerFlightClass.ItemSelected += SpinnerFlightClassOnItemSelected;
		}

		/// <summary>
		/// Same steps as the car type spinner, using the drivers-age list and FormDriversAge.
		/// </summary>
		void SetSpinnerDriverAge()
		{
			var adapter = new StringArrayAdapter(Activity, Resource.Layout.spinner_row_selected, _driverAges);
			adapter.SetDropDownViewResource(Resource.Layout.spinner_row_dropdown);
            _spinnerDriverAge.Adapter = adapter;
			int itemSelectedPosition = adapter.GetPosition(ViewModel.FormDriversAge);
            _spinnerDriverAge.SetSelection(itemSelectedPosition);
            _spinnerDriverAge.ItemSelected -= SpinnerDriverAgeOnItemSelected;
            _spinnerDriverAge.ItemSelected += SpinnerDriverAgeOnItemSelected;
		}

		/// <summary>
		/// Rebuilds the flight traveler pickers. When the view model or its traveler list is null,
		/// the existing pickers stay untouched. Otherwise the container is cleared and one picker
		/// is added per non-null type that is not a child-ages entry. Counts and button states are
		/// computed after that, and child-ages entries are added last. For example, adults,
		/// children and one child-ages entry give two pickers followed by one AddChildAgesTraveler
		/// call.
		/// </summary>
		void InitTravelers()
		{
            if (ViewModel?.FormFlightTravelersTypes == null)
            {
                return;
            }

            LTravelersContainer?.RemoveAllViews();

            foreach (TravelerType travelerType in ViewModel.FormFlightTravelersTypes)
            {
                if (travelerType == null)
                {
                    continue;
                }
                if (travelerType.IsChildAges)
                {
                    continue;
                }

                // Inflated with no parent and not attached; if the layout root is not a
                // SafeNumberPicker the cast yields null and the type is skipped.
                var numberPickerContainer =
                    LayoutInflater.From(Activity)
                                  .Inflate(Resource.Layout.numberpicker_custom_view, null, false) as
                    SafeNumberPicker;

                if (numberPickerContainer != null)
                {
                    // Each picker allows 0 to 6 in steps of 1 and starts at the type's current
                    // Count.
                    numberPickerContainer.SetMax(6);
                    numberPickerContainer.SetMin(0);
                    numberPickerContainer.SetUnit(1);
                    // The picker carries its TravelerType through a NumberPickerObject, so the
                    // value-changed handler receives the traveler type the picker belongs to.
                    numberPickerContainer.SetId(new NumberPickerObject
                    {
                        TravelerType = travelerType
                    });
                    numberPickerContainer.SetValue(travelerType.Count);
                    numberPickerContainer.SetLabel(travelerType.Title);
                    // The enable flags are read once per picker here; SetIncrementDecrementButtons
                    // re-evaluates the buttons after all pickers are added.
                    numberPickerContainer.SetIncrementEnabled(ViewModel.FlightTravelersIncrementEnabled);
                    numberPickerContainer.SetDecrementEnabled(ViewModel.FlightTravelersDecrementEnabled);                    
                    numberPickerContainer.ValueChangedNew += NumberPickerFlightTravelerValueChanged;
                    LTravelersContainer.AddView(numberPickerContainer);
                }
            }

            CountTravelers();
            SetIncrementDecrementButtons();

            foreach (TravelerType travelerType in ViewModel.FormFlightTravelersTypes.Where(t => t.IsChildAges))
            {
                AddChildAgesTraveler(travelerType, true, false);
            }

            SetTravelersLabelText();
        }

		/// <summary>
		/// Sets up the origin field with its hint, loading indicator and an airport adapter.
		/// SingleAirportId takes the origin airport id when it is set and falls back to the city id
		/// otherwise.
		/// </summary>
		void InitEditOrigin()
		{
			if (_editOrigin == null)
			{
				return;
			}

			_editOrigin.Hint = ViewModel.TextOrigin;
			_editOrigin.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.progressBar_from));
            _originAdapter = new AirportAdapter(Activity, _editOrigin)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdOriginAirport != null
                    ? ViewModel.FormIdOriginAirport
                    : ViewModel.FormIdOriginCity
            }; 
			_editOrigin.Adapter = _originAdapter;

			// changeFocus is false, so filling the stored origin on setup neither moves focus nor
			// hides the keyboard.
			SetTextOrigin(ViewModel.FormOrigin, false);
		}

		void EditOriginOnTextChanged(object o, Android.Text.TextChangedEventArgs textChangedEventArgs)
		{
			SwitchVisibilityImgOriginClear();
		}

		/// <summary>
		/// A tapped suggestion is used only when the sender is an AutoCompleteTextView and the item
		/// is an AirportJava; it is converted to an Airport before the view model is updated.
		/// </summary>
		void OnItemClickEditOrigin(object sender, AdapterView.ItemClickEventArgs args)
		{
			var autocompleteView = sender as AutoCompleteTextView;

			if (autocompleteView == null)
			{
				return;
			}
			
            if (!(autocompleteView.Adapter.GetItem(args.Position) is AirportJava airportJava))
			{
				return;
			}
			
            Airport airport = GetAirportByJavaOblect(airportJava);
			SetViewModelOriginParams(airport);
		}

        /// <summary>
        /// Attached to the adapter's FilterResultSingleItem in SetOriginAdapterEvents; it updates
        /// the view model the same way a tapped suggestion does.
        /// </summary>
        void OriginFilterResultSingleItem(Airport airport)
		{
			SetViewModelOriginParams(airport);
		}

		/// <summary>
		/// Runs through ActionQueue and checks FormOnScreen only when the action executes, so a
		/// clear that runs after the form has left the screen does nothing. Otherwise it opens the
		/// keyboard on the origin field and sets the origin to null.
		/// </summary>
		void OnClickClearOrigin(object o, EventArgs eventArgs)
		{
			ActionQueue.AddAndExecute(() =>
			{
				if (!FormOnScreen)
				{
					return;
				}

				ShowSoftKeyboard(_editOrigin);
                SetViewModelOriginParams(null);
			});
		}

		/// <summary>
		/// A null airport is the clear path: PluginsValues.FromAirport keeps its previous value,
		/// while the formatted name, both ids and the field text are set from whatever the helpers
		/// return for null.
		/// </summary>
		void SetViewModelOriginParams(Airport airport)
		{
			if (airport != null)
			{
				PluginsValues.FromAirport = airport;
			}

			var airportName = AirportStore.FormatAirportAndCity(airport);
			ViewModel.FormOriginAutoFilledFormatted = airportName;
			ViewModel.FormOrigin = airportName;
			ViewModel.FormIdOriginAirport = Airport.GetAirportId(airport);
			ViewModel.FormIdOriginCity = Airport.GetCityId(airport);

			SetTextOrigin(airportName, true);
		}

		/// <summary>
		/// ClickedText is set on the adapter at once, but the field change is posted to the
		/// application's synchronization context. FilteringDisabled stays set only around the Text
		/// assignment and the focus handling, and is cleared afterwards.
		/// </summary>
		void SetTextOrigin(string text, bool changeFocus = true)
		{
			_originAdapter.ClickedText = text;

			Application.SynchronizationContext.Post(_ =>
			{
				_editOrigin.FilteringDisabled = true;
				_editOrigin.Text = text;

				// Focus rule: empty origin keeps focus on the origin field; a filled origin with
				// an empty destination moves focus to the destination; with both filled the
				// keyboard is hidden.
				if (changeFocus)
				{
					if (string.IsNullOrEmpty(text))
					{
						_editOrigin.RequestFocus();
					}
					else if (string.IsNullOrEmpty(ViewModel.FormDestination))
					{
						_editDestination.RequestFocus();
					}
					else
					{
						HideSoftKeyboard();
					}
				}

				_editOrigin.FilteringDisabled = false;
				SwitchVisibilityImgOriginClear();
			}, null);
		}

		void EditOriginOnFocusChange(object o, View.FocusChangeEventArgs focusChangeEventArgs)
		{
			if (focusChangeEventArgs.HasFocus)
			{
				SwitchVisibilityImgOriginClear();
			}
		}

		/// <summary>
		/// A null FormOrigin leaves the clear icon as it is; an empty string hides it, and any text
		/// of length 1 or more shows it.
		/// </summary>
		void SwitchVisibilityImgOriginClear()
		{
			if (ViewModel.FormOrigin == null) { return; }

			var visibility = ViewModel.FormOrigin.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
			_imgOriginClear.Visibility = visibility;
		}

        /// <summary>
        /// Mirrors InitEditOrigin for the destination, using the destination airport id or city id
        /// as SingleAirportId.
        /// </summary>
        void InitEditDestination()
		{
			if (_editDestination == null)
			{
				return;
			}

			_editDestination.Hint = ViewModel.TextDestination;
			_editDestination.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.progressBar_to));
            _destinationAdapter = new AirportAndCityAdapter(Activity, _editDestination)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdDestinationAirport != null
                    ? ViewModel.FormIdDestinationAirport
                    : ViewModel.FormIdDestinationCity
            };
			_editDestination.Adapter = _destinationAdapter;
			SetTextDestination(ViewModel.FormDestination, false);
		}

		void EditDestinationOnTextChanged(object o, Android.Text.TextChangedEventArgs textChangedEventArgs)
		{
			SwitchVisibilityImgDestinationClear();
		}

		/// <summary>
		/// Same checks as OnItemClickEditOrigin, applied to the destination field.
		/// </summary>
		void OnItemClickEditDestination(object sender, AdapterView.ItemClickEventArgs args)
		{
			var autocompleteView = sender as AutoCompleteTextView;

			if (autocompleteView == null)
			{
				return;
			}

            if (!(autocompleteView.Adapter.GetItem(args.Position) is AirportJava airportJava))
			{
				return;
			}

			Airport airport = GetAirportByJavaOblect(airportJava);
			SetViewModelDestinationParams(airport);
		}

		void FilterResultSingleItemDestination(Airport airport)
		{
			SetViewModelDestinationParams(airport);
		}

		/// <summary>
		/// Same queued, FormOnScreen-guarded clear as OnClickClearOrigin, applied to the
		/// destination.
		/// </summary>
		void OnClickClearDestination(object o, EventArgs eventArgs)
		{
			ActionQueue.AddAndExecute(() =>
			{
				if (!FormOnScreen)
				{
					return;
				}

				ShowSoftKeyboard(_editDestination);
				SetViewModelDestinationParams(null);
			});
		}

		/// <summary>
		/// Mirrors SetViewModelOriginParams: a null airport leaves PluginsValues.ToAirport
		/// unchanged.
		/// </summary>
		void SetViewModelDestinationParams(Airport airport)
		{
			if (airport != null)
			{
				PluginsValues.ToAirport = airport;
			}

			var airportName = AirportStore.FormatAirportAndCity(airport);
			ViewModel.FormDestinationAutoFilledFormatted = airportName;
			ViewModel.FormDestination = airportName;
			ViewModel.FormIdDestinationAirport = Airport.GetAirportId(airport);
			ViewModel.FormIdDestinationCity = Airport.GetCityId(airport);

			SetTextDestination(airportName, true);
		}

		/// <summary>
		/// Same posting and FilteringDisabled handling as SetTextOrigin, with the focus rule
		/// reversed: a filled destination with an empty origin sends focus back to the origin
		/// field.
		/// </summary>
		void SetTextDestination(string text, bool changeFocus = true)
		{
			_destinationAdapter.ClickedText = text;

			Application.SynchronizationContext.Post(_ =>
			{
				_editDestination.FilteringDisabled = true;
				_editDestination.Text = text;

				if (changeFocus)
				{
					if (string.IsNullOrEmpty(text))
					{
						_editDestination.RequestFocus();
					}
					else if (string.IsNullOrEmpty(ViewModel.FormOrigin))
					{
						_editOrigin.RequestFocus();
					}
					else
					{
						HideSoftKeyboard();
					}
				}
				_editDestination.FilteringDisabled = false;
			}, null);
		}

		void OnFocusChangeEditDestination(object o, View.FocusChangeEventArgs focusChangeEventArgs)
		{
			if (focusChangeEventArgs.HasFocus)
			{
				SwitchVisibilityImgDestinationClear();
			}
		}

		/// <summary>
		/// Same rule as SwitchVisibilityImgOriginClear, applied to FormDestination and its clear
		/// icon.
		/// </summary>
		void SwitchVisibilityImgDestinationClear()
		{
			if (ViewModel.FormDestination == null) { return; }

			var visibility = ViewModel.FormDestination.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
			_imgDestinationClear.Visibility = visibility;
        }

		void UnsetCarTypeEvents()
		{
			if(_spinnerCarType == null)
			{
				return;
			}
			_spinnerCarType.ItemSelected -= SpinnerCarTypeOnItemSelected;
		}

		void UnsetDriverAgeEvents()
		{
			if(_spinnerDriverAge == null)
			{
				return;
			}
			_spinnerDriverAge.ItemSelected -= SpinnerDriverAgeOnItemSelected;
		}

		/// <summary>
		/// Assigning null drops every handler on FilterResultSingleItem, not only the one
		/// SetOriginAdapterEvents adds.
		/// </summary>
		void UnsetOriginAdapterEvents()
		{
			if (_originAdapter == null)
			{
				return;
			}
			_originAdapter.FilterResultSingleItem = null;
		}

		/// <summary>
		/// As in UnsetOriginAdapterEvents, null clears all handlers on the destination adapter's
		/// callback.
		/// </summary>
		void UnsetDestinationAdapterEvents()
		{
			if (_destinationAdapter == null)
			{
				return;
			}
			_destinationAdapter.FilterResultSingleItem = null;
		}
		
		/// <summary>
		/// Each Unset method returns early when its view or adapter was never found or created, and
		/// the same null guards appear in the matching Set methods.
		/// </summary>
		void UnsetEditOriginEvents()
		{
			if (_editOrigin == null)
			{
				return;
			}
			_editOrigin.TextChanged -= EditOriginOnTextChanged;
			_editOrigin.ItemClick -= OnItemClickEditOrigin;
			_editOrigin.FocusChange -= EditOriginOnFocusChange;
		}

		void UnsetEditDestinationEvents()
		{
			if (_editDestination == null)
			{
				return;
			}
			_editDestination.TextChanged -= EditDestinationOnTextChanged;
			_editDestination.ItemClick -= OnItemClickEditDestination;
			_editDestination.FocusChange -= OnFocusChangeEditDestination;
		}

		void SetCarTypeEvents()
		{
			if(_spinnerCarType == null){
				return;
			}
			_spinnerCarType.ItemSelected += SpinnerCarTypeOnItemSelected;
		}

		void SetDriverAgeEvents()
		{
			if(_spinnerDriverAge == null)
			{
				return;
			}
			_spinnerDriverAge.ItemSelected += SpinnerDriverAgeOnItemSelected;
		}

		void SetEditOriginEvents()
		{
			if (_editOrigin == null)
			{
				return;
			}
			_editOrigin.TextChanged += EditOriginOnTextChanged;
			_editOrigin.ItemClick += OnItemClickEditOrigin;
			_editOrigin.FocusChange += EditOriginOnFocusChange;
		}

		void SetEditDestinationEvents()
		{
			if (_editDestination == null)
			{
				return;
			}
			_editDestination.TextChanged += EditDestinationOnTextChanged;
			_editDestination.ItemClick += OnItemClickEditDestination;
			_editDestination.FocusChange += OnFocusChangeEditDestination;
		}

		void SetOriginAdapterEvents()
		{
			if (_originAdapter == null)
			{
				return;
			}
			_originAdapter.FilterResultSingleItem += OriginFilterResultSingleItem;
		}

		void SetDestinationAdapterEvents()
		{
			if (_destinationAdapter == null)
			{
				return;
			}
			_destinationAdapter.FilterResultSingleItem += FilterResultSingleItemDestination;
		}

		/// <summary>
		/// Marshals to the UI thread, then rebuilds the flight traveler pickers, clears the
		/// adults-and-children container and rebuilds the hotel travelers. It keeps the room
		/// travelers container's visibility across that rebuild, defaulting to Gone when the
		/// container is null, and finally refreshes the spinners.
		/// </summary>
		void ViewModelOnFormParamsUpdated(object source, FormParamsUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				InitTravelers();
				LAdultsAndChildrenContainer?.RemoveAllViews();
				var visibility = ViewStates.Gone;
				if (LRoomTravelersContainer != null)
				{
					visibility = LRoomTravelersContainer.Visibility;
				}
				InitHotelTravelers();
				LRoomTravelersContainer.Visibility = visibility;
				SetSpinners();
			});
		}

		/// <summary>
		/// Acts only on an Up event from a TextView while ViewModel.CanTouchView is true. It sets
		/// FormPackageType, redraws the tab backgrounds and resets the date labels and origin field
		/// through HotelCarButtonClick. It then shows or hides sections: flight plus hotel shows
		/// class, rooms and guests; flight plus hotel plus car shows rooms, guests, car type and
		/// driver age; flight plus car shows travelers, car type and driver age.
		/// </summary>
		void BtnTravelTypeOnTouch(object sender, View.TouchEventArgs touchEventArgs)
		{
			var view = sender as TextView;

			if (view == null || !ViewModel.CanTouchView)
			{
				return;
			}

			if (touchEventArgs.Event.Action != MotionEventActions.Up)
			{
				return;
			}

			switch (view.Id)
			{
				case Resource.Id.t_package_flight_hotel:
					ViewModel.FormPackageType = PackageType.FlightAccom;
					_btnFlightHotel.SetBackgroundResource(Resource.Drawable.ic_shape_tab_select);
					_btnFlightHotelCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_middle);
					_btnFlightCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_last);
					HotelCarButtonClick();
					_lFlightClassContainer.Visibility = ViewStates.Visible;
					_lRoomsContainer.Visibility = ViewStates.Visible;
					_lAdultsAndChildrenLayout.Visibility = ViewStates.Visible;
                    _lTravelersLayout.Visibility = ViewStates.Gone;
					_lCarTypeContainer.Visibility = ViewStates.Gone;
					_lDriverAgeContainer.Visibility = ViewStates.Gone;
					_olPackage.SetDrawOrder(0);
					break;
				case Resource.Id.t_package_flight_hotel_car:
					ViewModel.FormPackageType = PackageType.FlightCarAccom;
					_btnFlightHotel.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_last);
					_btnFlightHotelCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_select);
					_btnFlightCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_last);
					HotelCarButtonClick();
					_lFlightClassContainer.Visibility = ViewStates.Gone;
					_lRoomsContainer.Visibility = ViewStates.Visible;
					_lAdultsAndChildrenLayout.Visibility = ViewStates.Visible;
					_lTravelersLayout.Visibility = ViewStates.Gone;
					_lCarTypeContainer.Visibility = ViewStates.Visible;
					_lDriverAgeContainer.Visibility = ViewStates.Visible;
					_olPackage.SetDrawOrder(1);
					break;
				case Resource.Id.t_package_flight_car:
					ViewModel.FormPackageType = PackageType.FlightCar;
					_btnFlightHotel.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_last);
					_btnFlightHotelCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_unselect_middle);
					_btnFlightCar.SetBackgroundResource(Resource.Drawable.ic_shape_tab_select);
					HotelCarButtonClick();
					_lFlightClassContainer.Visibility = ViewStates.Gone;
					_lRoomsContainer.Visibility = ViewStates.Gone;
					_lAdultsAndChildrenLayout.Visibility = ViewStates.Gone;
                    _lTravelersLayout.Visibility = ViewStates.Visible;
					_lCarTypeContainer.Visibility = ViewStates.Visible;
                    _lDriverAgeContainer.Visibility = ViewStates.Visible;                   
					_olPackage.SetDrawOrder(2);
					break;
				default:
					Log.Debug(Tag, view.Id.ToString());
					break;
			}
			// Runs after the switch for every Up event that gets past the guards, including an
			// unknown view id that only logs.
			ViewModel.OnPackageTypeChange();
		}

        void HotelCarButtonClick()
        {
            HotelCarButtonClick(false);
        }
        
        /// <summary>
        /// true switches the labels to check-in and check-out, sets the going-to hint and hides the
        /// origin field; false restores departure and return labels, the destination hint and a
        /// visible origin.
        /// </summary>
        void HotelCarButtonClick(bool isClick)
        {
            if (isClick)
            {
                _tvLabelDepartureDate.Text = ViewModel.TextCheckIn;
                _tvLabelReturnDate.Text = ViewModel.TextCheckOut;
                _editDestination.Hint = ViewModel.TextGoingTo;
                _lOriginContainer.Visibility = ViewStates.Gone;
            }
            else
            {
                _tvLabelDepartureDate.Text = ViewModel.TextDeparture;
                _tvLabelReturnDate.Text = ViewModel.TextReturn;             
                _editDestination.Hint = ViewModel.TextDestination;
                _lOriginContainer.Visibility = ViewStates.Visible;
            }           
        }

		/// <summary>
		/// Toggles the travelers container between Gone and Visible; when the container is null the
		/// comparison is false and Gone is passed.
		/// </summary>
		void OnClickTravelersHeader(object sender, EventArgs eventArgs)
		{
			ViewHelper.SetViewProperty(LTravelersContainer, "Visibility",
			   LTravelersContainer?.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone);
		}

		/// <summary>
		/// The position indexes _carTypes, which SetSpinners rebuilt together with this spinner's
		/// adapter, so the position and the title match.
		/// </summary>
		void SpinnerCarTypeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
		{
			int position = itemSelectedEventArgs.Position;
			ViewModel.FormCarTypeModels = _carTypes[position];
		}

		/// <summary>
		/// Writes the title at the selected position of _driverAges to FormDriversAge.
		/// </summary>
		void SpinnerDriverAgeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
		{
			int position = itemSelectedEventArgs.Position;
            ViewModel.FormDriversAge = _driverAges[position];
		}

		/// <summary>
		/// Writes the title at the selected position of _flightClasses to FormClassOfService.
		/// </summary>
		void SpinnerFlightClassOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
		{
			int position = itemSelectedEventArgs.Position;
			ViewModel.FormClassOfService = _flightClasses[position];
		}
    }
}
