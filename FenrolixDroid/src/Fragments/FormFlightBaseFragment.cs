/*
 * Runs the flight search form. The abstract base adds the flight layout to the shared form
 * container, and the concrete fragment wires its controls: the round-trip, multi-city and one-way
 * buttons, up to four extra multi-city legs, the class-of-service spinner, the non-stop checkbox
 * and the traveler pickers. The work happens in overridden lifecycle hooks, and each hook calls
 * its base version first. The view model holds the shared state: flight type, the Flight2Enabled
 * to Flight5Enabled flags, class of service, non-stop and traveler types. The fragment subscribes
 * to view model events in OnResume and removes them in OnPause.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Controls.NumberPicker;
using Fenrolix.Droid.Helpers;
using Fenrolix.Enums;
using Fenrolix.EventArguments;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Start;

namespace Fenrolix.Droid.Fragments
{
    /// <summary>
    /// Adds the flight layout to the form container and sets the image of the where-button.
    /// </summary>
    public abstract class FormFlightBaseFragment : FormBaseDatesChangeFragment
    {
        /// <summary>
        /// The as-cast yields null when the base view model is not a FormFlightViewModel, so only
        /// the paths that check it against null survive that case.
        /// </summary>
        public FormFlightViewModel ViewModel => (base.ViewModel as FormFlightViewModel);

        protected override void InflateLayouts()
        {
            base.InflateLayouts();

            // Inflating with a null root drops the layout parameters of the XML root, so the
            // MatchParent parameters built below size the view to fill the container.
            var inflatedView = Activity.LayoutInflater.Inflate(Resource.Layout.InflinerFormFlight, null);
            var layoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
            LFormContainer.AddView(inflatedView, layoutParameters);
        }
        
        protected override void InitControlProperties()
        {
            base.InitControlProperties();
            
            SetImgWhereResource(Resource.Drawable.btn_from_branches);
        }
    }

    /// <summary>
    /// Places the fragment into content_frame of the activity hosting StartViewModel, and the final
    /// argument adds it to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, true)]
    public class FormFlightFragment : FormFlight1Fragment
    {
        private TextView _btnMultiCity;
        private ImageView _imageHistorryButton;
        private Button _btnMultiCityMinus;
        private Button _btnMultiCityPlus;
        private TextView _btnOneWay;
        private TextView _btnRoundtrip;
        /// <summary>
        /// The four leg containers hold multi-city legs 2 to 5; SwitchFlightContainersVisibility
        /// shows each one while its matching FlightNEnabled flag is true.
        /// </summary>
        private LinearLayout _lFlight2Container;
        private LinearLayout _lFlight3Container;
        private LinearLayout _lFlight4Container;
        private LinearLayout _lFlight5Container;
        private LinearLayout _lMultiCityContainer;
        private LinearLayout _lTravelersHeader;
        /// <summary>
        /// SetDrawOrder gets 0 for round trip, 1 for multi-city and 2 for one way, both on restore
        /// and on touch.
        /// </summary>
        private OrderLayoutFlight _olFlight;
        private Spinner _spinner;

        /// <summary>
        /// base.OnResume and the subscriptions below run when Android calls OnResume, before the
        /// await, since the method is async void. The class-of-service list that feeds the spinner
        /// adapter comes from the store HomeViewModel loaded before opening the form; the await
        /// refreshes it for later updates.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            if (ViewModel != null)
            {
                // These subscriptions pair with the removals in OnPause; without those removals,
                // each resume would add another handler and every event would run it once more.
                ViewModel.OnFormParamsUpdated += ViewModelOnFormParamsUpdated;
                ViewModel.OnSetIdQuery += ViewModelOnSetIdQuery;
                ChangeFlightTypeButtonsBackground((FlightType) ViewModel.FormFlightType);
            }

            await FlightStartSettingsStore.Instance.GetSetingsAsync();
        }
        
        public override void OnPause()
        {
            base.OnPause();
            if (ViewModel != null)
            {
                ViewModel.OnFormParamsUpdated -= ViewModelOnFormParamsUpdated;
                ViewModel.OnSetIdQuery -= ViewModelOnSetIdQuery;
            }
        }

        /// <summary>
        /// Applies the same layout as BtnRoundtripOnTouch for the stored flight type but leaves
        /// FormFlightType as it is. A value outside the three cases changes nothing.
        /// </summary>
        protected override void RestoreQueryAction()
        {
            base.RestoreQueryAction();

            switch ((FlightType) ViewModel.FormFlightType)
            {
                case FlightType.RoundTrip:
                    ChangeFlightTypeButtonsBackground(FlightType.RoundTrip);
                    LReturnContainer.Visibility = ViewStates.Visible;
                    _lMultiCityContainer.Visibility = ViewStates.Gone;
                    _olFlight.SetDrawOrder(0);
                    break;
                case FlightType.MultiCity:
                    ChangeFlightTypeButtonsBackground(FlightType.MultiCity);
                    LReturnContainer.Visibility = ViewStates.Gone;
                    _lMultiCityContainer.Visibility = ViewStates.Visible;
                    _olFlight.SetDrawOrder(1);
                    // The leg containers and the plus and minus buttons follow the stored leg
                    // flags, so restored legs reappear.
                    SwitchFlightContainersVisibility();
                    SwitchMultiCityPlusMinusButtonsVisibility();
                    break;
                case FlightType.OneWay:
                    ChangeFlightTypeButtonsBackground(FlightType.OneWay);
                    LReturnContainer.Visibility = ViewStates.Gone;
                    _lMultiCityContainer.Visibility = ViewStates.Gone;
                    _olFlight.SetDrawOrder(2);
                    break;
            }
        }

        /// <summary>
        /// Every lookup searches InflatedView. LTravelersContainer is a base member, and it is
        /// assigned here so the base and this class share the same panel.
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();

            _btnRoundtrip = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_BtnRoundtrip);
            _btnMultiCity = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_BtnMultiCity);
            _btnOneWay = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_BtnOneWay);
            _lMultiCityContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LMultiCityContainer);
            _lFlight2Container = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LFlight2Container);
            _lFlight3Container = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LFlight3Container);
            _lFlight4Container = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LFlight4Container);
            _lFlight5Container = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LFlight5Container);
            _lTravelersHeader = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LTravelersHeader);
            _imageHistorryButton = InflatedView.FindViewById<ImageView>(Resource.Id.imageHistorryButton);
            _olFlight = InflatedView.FindViewById<OrderLayoutFlight>(Resource.Id.InflinerFormFlight_OLFlight);
            _btnMultiCityPlus = InflatedView.FindViewById<Button>(Resource.Id.InflinerFormFlight_BtnMultiCityPlus);
            _btnMultiCityMinus = InflatedView.FindViewById<Button>(Resource.Id.InflinerFormFlight_BtnMultiCityMinus);
            _spinner = InflatedView.FindViewById<Spinner>(Resource.Id.InflinerFormFlight_Spinner);
            LTravelersContainer = InflatedView.FindViewById<LinearLayout>(Resource.Id.InflinerFormFlight_LTravelersContainer);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();

            // Sets the visibility of the clear controls for the current from and to text;
            // ViewModelOnPropertyChanged repeats these calls when that text changes.
            SwitchVisibilityToClear();
            SwitchVisibilityFromClear();

            // These backgrounds match the RoundTrip case of ChangeFlightTypeButtonsBackground,
            // which is the starting layout before PerformInitialActions switches to another type.
            _btnMultiCity.SetBackgroundResource(Resource.Drawable.btn_inliner_form_gotofrom);
            _btnRoundtrip.SetBackgroundResource(Resource.Drawable.btn_inliner_form_roundtrip);
            _btnOneWay.SetBackgroundResource(Resource.Drawable.btn_inliner_form_oneway);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            // Needs _spinner and LTravelersContainer, which InitControls looked up.
            InitFlightClasses();
            InitTravelers();
            SetViewPropertyText(Resource.Id.InflinerFormFlight_LNonStopContainer, ViewModel.TextNonStop);

            var checkBoxNonStop = InflatedView.FindViewById<CheckBox>(Resource.Id.InflinerFormFlight_CBNonStop);
            // Checked is set before the handler is attached, so the initial value does not fire
            // CheckedChange and write FormNonStop back to the view model.
            checkBoxNonStop.Checked = ViewModel.FormNonStop;
            checkBoxNonStop.CheckedChange += CheckBoxNonStopOnCheckedChange;
        }

        protected override void InitBindings()
        {
            base.InitBindings();

            // The airport fields for legs 2 to 5 use MvvmCross's default binding mode, while the
            // date and traveler labels are made OneWay so they only show view model text.
            var bindingSet = this.CreateBindingSet<FormFlightFragment, FormFlightViewModel>();

            #region AutoComplete

            bindingSet.Bind(EditFlyingFrom2).For("Text").To(vm => vm.FormFlyingFrom2Tmp);
            bindingSet.Bind(EditFlyingFrom3).For("Text").To(vm => vm.FormFlyingFrom3Tmp);
            bindingSet.Bind(EditFlyingFrom4).For("Text").To(vm => vm.FormFlyingFrom4Tmp);
            bindingSet.Bind(EditFlyingFrom5).For("Text").To(vm => vm.FormFlyingFrom5Tmp);

            bindingSet.Bind(EditFlyingTo2).For("Text").To(vm => vm.FormFlyingTo2Tmp);
            bindingSet.Bind(EditFlyingTo3).For("Text").To(vm => vm.FormFlyingTo3Tmp);
            bindingSet.Bind(EditFlyingTo4).For("Text").To(vm => vm.FormFlyingTo4Tmp);
            bindingSet.Bind(EditFlyingTo5).For("Text").To(vm => vm.FormFlyingTo5Tmp);
            #endregion

            TextView textDeparture = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_TVDepartureDate);
            bindingSet.Bind(textDeparture).For("Text").To(vm => vm.TextDeparture).OneWay();

            TextView textReturn = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_TVReturnDate);
            bindingSet.Bind(textReturn).For("Text").To(vm => vm.TextReturn).OneWay();

            TextView textTravelers = InflatedView.FindViewById<TextView>(Resource.Id.InflinerFormFlight_TVTravelersHeader);
            bindingSet.Bind(textTravelers).For("Text").To(vm => vm.TextTravelers).OneWay();

            // None of the bindings above take effect until Apply runs.
            bindingSet.Apply();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // Keeps the clear controls of the first from and to fields in step with their text.
            if (args.PropertyName.Equals("FormFlyingFromTmp"))
                SwitchVisibilityFromClear();
            
            if (args.PropertyName.Equals("FormFlyingToTmp"))
                SwitchVisibilityToClear();
        }

        /// <summary>
        /// All three trip-type buttons share BtnRoundtripOnTouch, which tells them apart by view
        /// id.
        /// </summary>
        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(_lTravelersHeader, LTravelersHeaderOnClick);
            SetClickEventHandler(_btnMultiCityPlus, BtnMultiCityPlusOnClick);
            SetClickEventHandler(_btnMultiCityMinus, BtnMultiCityMinusOnClick);
            SetClickEventHandler(Resource.Id.InflinerFormFlight_LNonStopContainer, OnClickNonStopContainer);

            _spinner.ItemSelected += SpinnerFlightClassOnItemSelected;

            _imageHistorryButton.Click += ImageHistorryButton_Click;

            _btnRoundtrip.Touch += BtnRoundtripOnTouch;
            _btnMultiCity.Touch += BtnRoundtripOnTouch;
            _btnOneWay.Touch += BtnRoundtripOnTouch;
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(_lTravelersHeader, LTravelersHeaderOnClick);
            UnsetClickEventHandler(_btnMultiCityPlus, BtnMultiCityPlusOnClick);
            UnsetClickEventHandler(_btnMultiCityMinus, BtnMultiCityMinusOnClick);

            _spinner.ItemSelected -= SpinnerFlightClassOnItemSelected;

            _imageHistorryButton.Click -= ImageHistorryButton_Click;
            _btnRoundtrip.Touch -= BtnRoundtripOnTouch;
            _btnMultiCity.Touch -= BtnRoundtripOnTouch;
            _btnOneWay.Touch -= BtnRoundtripOnTouch;
        }

        /// <summary>
        /// Round trip is the layout the controls start with, so only multi-city and one way need
        /// action. The code builds a synthetic Up event and feeds it to the matching button, which
        /// runs BtnRoundtripOnTouch and so applies the full layout for that type.
        /// </summary>
        protected override void PerformInitialActions()
        {
            base.PerformInitialActions();

            if (ViewModel.FormFlightType == (int) FlightType.MultiCity ||
                ViewModel.FormFlightType == (int) FlightType.OneWay)
            {
                var downTime = SystemClock.UptimeMillis();
                // The event time is 100 ms after the down time, at coordinates 0,0 with no meta
                // state.
                var eventTime = SystemClock.UptimeMillis() + 100;
                var motionEvent = MotionEvent.Obtain(downTime, eventTime, MotionEventActions.Up, 0f, 0f, 0);

                // Posting defers the dispatch until the current UI work finishes. The flight type
                // is checked again when the post runs, and the handler still does nothing while
                // CanTouchView is false.
                Application.SynchronizationContext.Post((_) =>
                {
                    if (ViewModel.FormFlightType == (int) FlightType.MultiCity)
                    {
                        _btnMultiCity.DispatchTouchEvent(motionEvent);
                    }

                    if (ViewModel.FormFlightType == (int) FlightType.OneWay)
                    {
                        _btnOneWay.DispatchTouchEvent(motionEvent);
                    }
                }, null);
            }
        }

        /// <summary>
        /// Two checks on every touch. An Up outside all ten airport fields hides the keyboard, and
        /// an Up outside both the travelers header and its panel collapses the panel. For example,
        /// tapping the departure date label does both.
        /// </summary>
        protected override void CheckNeedHideSoftKeyboard(MotionEvent ev)
        {
            base.CheckNeedHideSoftKeyboard(ev);
            
            var touchedViewFrom = ViewHelper.CheckIfViewIsTouched(EditFrom, ev);
            var touchedViewTo = ViewHelper.CheckIfViewIsTouched(EditTo, ev);
            
            var touchedViewFrom2 = ViewHelper.CheckIfViewIsTouched(EditFlyingFrom2, ev);
            var touchedViewTo2 = ViewHelper.CheckIfViewIsTouched(EditFlyingTo2, ev);
            var touchedViewFrom3 = ViewHelper.CheckIfViewIsTouched(EditFlyingFrom3, ev);
            var touchedViewTo3 = ViewHelper.CheckIfViewIsTouched(EditFlyingTo3, ev);
            var touchedViewFrom4 = ViewHelper.CheckIfViewIsTouched(EditFlyingFrom4, ev);
            var touchedViewTo4 = ViewHelper.CheckIfViewIsTouched(EditFlyingTo4, ev);
            var touchedViewFrom5 = ViewHelper.CheckIfViewIsTouched(EditFlyingFrom5, ev);
            var touchedViewTo5 = ViewHelper.CheckIfViewIsTouched(EditFlyingTo5, ev);
            
            if (!touchedViewFrom && !touchedViewTo && !touchedViewFrom2 && !touchedViewTo2 && !touchedViewFrom3 &&
                !touchedViewTo3 && !touchedViewFrom4 && !touchedViewTo4 && !touchedViewFrom5 && !touchedViewTo5)
            {
                if (ev.Action.Equals(MotionEventActions.Up))
                    HideSoftKeyboard();
            }

            // Touches on the header are excluded so a header tap is left to
            // LTravelersHeaderOnClick to toggle, rather than being closed here as well.
            var touchedViewTravelers = ViewHelper.CheckIfViewIsTouched(_lTravelersHeader, ev);
            var touchedViewTravelersContainer = ViewHelper.CheckIfViewIsTouched(LTravelersContainer, ev);

            if (!touchedViewTravelers && !touchedViewTravelersContainer)
            {
                if (ev.Action.Equals(MotionEventActions.Up))
                    LTravelersContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The chosen type's button always gets btn_inliner_form_roundtrip. Unchosen buttons get a
        /// fixed drawable: gotofrom for multi-city and oneway for the other two. A value outside
        /// the three cases leaves the backgrounds unchanged.
        /// </summary>
        private void ChangeFlightTypeButtonsBackground(FlightType flightType)
        {
            switch (flightType)
            {
                case FlightType.RoundTrip:
                    _btnRoundtrip.SetBackgroundResource(Resource.Drawable.btn_inliner_form_roundtrip);
                    _btnMultiCity.SetBackgroundResource(Resource.Drawable.btn_inliner_form_gotofrom);
                    _btnOneWay.SetBackgroundResource(Resource.Drawable.btn_inliner_form_oneway);
                    break;
                case FlightType.MultiCity:
                    _btnMultiCity.SetBackgroundResource(Resource.Drawable.btn_inliner_form_roundtrip);
                    _btnRoundtrip.SetBackgroundResource(Resource.Drawable.btn_inliner_form_oneway);
                    _btnOneWay.SetBackgroundResource(Resource.Drawable.btn_inliner_form_oneway);
                    break;
                case FlightType.OneWay:
                    _btnOneWay.SetBackgroundResource(Resource.Drawable.btn_inliner_form_roundtrip);
                    _btnMultiCity.SetBackgroundResource(Resource.Drawable.btn_inliner_form_gotofrom);
                    _btnRoundtrip.SetBackgroundResource(Resource.Drawable.btn_inliner_form_oneway);
                    break;
            }
        }
        
        /// <summary>
        /// Rebuilds the traveler panel from FormFlightTravelersTypes. It is called both at setup
        /// and on OnFormParamsUpdated, so it first clears the old pickers to avoid duplicates. With
        /// a null view model or list it returns and leaves any existing views in place.
        /// </summary>
        protected void InitTravelers()
        {
            if (ViewModel?.FormFlightTravelersTypes == null)
                return;
            
            LTravelersContainer.RemoveAllViews();

            foreach (var travelerType in ViewModel.FormFlightTravelersTypes)
            {
                // Child-age types are skipped here and added after the count and button updates
                // through AddChildAgesTraveler.
                if (travelerType.IsChildAges)
                    continue;

                // The cast requires the root of inliner_number_picker to be a SafeNumberPicker.
                // attachToRoot is false because AddView adds the picker below.
                var numberPicker = (SafeNumberPicker) LayoutInflater.From(Activity).
                                                         Inflate(Resource.Layout.inliner_number_picker, null, false);
                // Each picker ranges from 0 to 6 in steps of 1, starting at the traveler type's
                // Count.
                numberPicker.SetMax(6);
                numberPicker.SetMin(0);
                numberPicker.SetUnit(1);
                // Attaches the traveler type to the picker, so the value-change handler can tell
                // which type changed.
                numberPicker.SetId(new NumberPickerObject
                {
                    TravelerType = travelerType
                });
                numberPicker.SetValue(travelerType.Count);
                numberPicker.SetLabel(travelerType.Title);
                // Every picker gets the same enable flags from the view model;
                // SetIncrementDecrementButtons then updates the buttons after CountTravelers runs.
                numberPicker.SetIncrementEnabled(ViewModel.FlightTravelersIncrementEnabled);
                numberPicker.SetDecrementEnabled(ViewModel.FlightTravelersDecrementEnabled);
                numberPicker.ValueChangedNew += NumberPickerFlightTravelerValueChanged;
                LTravelersContainer.AddView(numberPicker);
            }

            CountTravelers();

            SetIncrementDecrementButtons();

            foreach (var travelerType in ViewModel.FormFlightTravelersTypes.Where(t => t.IsChildAges))
                AddChildAgesTraveler(travelerType, true, false);

            SetTravelersLabelText();
        }

        /// <summary>
        /// Disposes MainActivity's NotifTimer, then passes whether the query id is non-positive to
        /// ChangeTouchable. For example, IdQuery 0 or -3 gives true and 42 gives false. Arguments
        /// that are not CommonEventArgs throw InvalidCastException at the cast.
        /// </summary>
        private void ViewModelOnSetIdQuery(object sender, EventArgs e)
        {
            if (Activity is MainActivity act)
            {
                act.NotifTimer?.Dispose();
            }

            var idIsZero = ((CommonEventArgs) e).IdQuery <= 0;
            ChangeTouchable(idIsZero);
        }

        /// <summary>
        /// The spinner lists class-of-service titles, and the current selection is found by
        /// matching FormClassOfService against those titles. SpinnerFlightClassOnItemSelected
        /// writes the selected title back, so the view model holds a title string rather than an
        /// index.
        /// </summary>
        private void InitFlightClasses()
        {
            var adapterFlightClasses = new StringArrayAdapter(Activity, Resource.Layout.inliner_spinner_header,
                FlightStartSettingsStore.Instance.ClassOfServiceList.Select(s => s.Title).ToArray());
            adapterFlightClasses.SetDropDownViewResource(Resource.Layout.inliner_spinner_item);
            _spinner.Adapter = adapterFlightClasses;

            var position = adapterFlightClasses.GetPosition(ViewModel.FormClassOfService);
            _spinner.SetSelection(position);
        }
        
        /// <summary>
        /// Maps each leg flag one-to-one onto its container; Gone removes hidden legs from the
        /// layout entirely.
        /// </summary>
        private void SwitchFlightContainersVisibility()
        {
            _lFlight2Container.Visibility = ViewModel.Flight2Enabled ? ViewStates.Visible : ViewStates.Gone;
            _lFlight3Container.Visibility = ViewModel.Flight3Enabled ? ViewStates.Visible : ViewStates.Gone;
            _lFlight4Container.Visibility = ViewModel.Flight4Enabled ? ViewStates.Visible : ViewStates.Gone;
            _lFlight5Container.Visibility = ViewModel.Flight5Enabled ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Minus shows once leg 2 is enabled, and plus hides once leg 5 is enabled. With legs 2 and
        /// 3 on, both buttons show; with legs 2 to 5 on, only minus shows.
        /// </summary>
        private void SwitchMultiCityPlusMinusButtonsVisibility()
        {
            _btnMultiCityMinus.SetViewProperty("Visibility",
                ViewModel.Flight2Enabled ? ViewStates.Visible : ViewStates.Gone);
            _btnMultiCityPlus.SetViewProperty("Visibility",
                ViewModel.Flight5Enabled ? ViewStates.Gone : ViewStates.Visible);
        }

        #region Events
        
        /// <summary>
        /// The update touches views, so it runs through RunOnUiThread. It rebuilds the spinner and
        /// travelers to pick up new class and traveler lists.
        /// </summary>
        private void ViewModelOnFormParamsUpdated(object source, FormParamsUpdatedEventArgs formParamsUpdatedEventArgs)
        {
            Activity.RunOnUiThread(() =>
            {
                InitFlightClasses();
                InitTravelers();
                SetTravelersLabelText();
            });
        }

        private void CheckBoxNonStopOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            // Keeps FormNonStop equal to the checkbox, whether the user tapped the box or the
            // container.
            ViewModel.FormNonStop = checkedChangeEventArgs.IsChecked;
        }

        private void OnClickNonStopContainer(object sender, EventArgs e)
        {
            var checkBoxNonStop = InflatedView.FindViewById<CheckBox>(Resource.Id.InflinerFormFlight_CBNonStop);
            // Toggling Checked fires CheckedChange, so the view model is updated through
            // CheckBoxNonStopOnCheckedChange rather than here.
            checkBoxNonStop.Checked = !checkBoxNonStop.Checked;
        }
        
        private void SpinnerFlightClassOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            if (sender is Spinner spinner)
            {
                // SelectedItem is the title string from the adapter built in InitFlightClasses.
                ViewModel.FormClassOfService = spinner.SelectedItem.ToString();
            }
        }

        private void BtnRoundtripOnTouch(object sender, View.TouchEventArgs touchEventArgs)
        {
            // While CanTouchView is false, all three trip-type buttons ignore touches, including
            // the synthetic ones from PerformInitialActions.
            if (!(sender is TextView view) || !ViewModel.CanTouchView)
                return;

            // Only the Up action switches type, so a press-and-release counts once and not once
            // per event.
            if (touchEventArgs.Event.Action != MotionEventActions.Up)
                return;
            
            switch (view.Id)
            {
                // Each case stores the type in the view model, then restyles the buttons, shows or
                // hides the return and multi-city sections, and sets the draw order.
                case Resource.Id.InflinerFormFlight_BtnRoundtrip:
                    ViewModel.SetFormFlightType((int) FlightType.RoundTrip);
                    ChangeFlightTypeButtonsBackground(FlightType.RoundTrip);
                    LReturnContainer.Visibility = ViewStates.Visible;
                    _lMultiCityContainer.Visibility = ViewStates.Gone;
                    _olFlight.SetDrawOrder(0);
                    break;
                case Resource.Id.InflinerFormFlight_BtnMultiCity:
                    ViewModel.SetFormFlightType((int) FlightType.MultiCity);
                    ChangeFlightTypeButtonsBackground(FlightType.MultiCity);
                    LReturnContainer.Visibility = ViewStates.Gone;
                    _lMultiCityContainer.Visibility = ViewStates.Visible;
                    _olFlight.SetDrawOrder(1);
                    SwitchFlightContainersVisibility();
                    SwitchMultiCityPlusMinusButtonsVisibility();
                    break;
                case Resource.Id.InflinerFormFlight_BtnOneWay:
                    ViewModel.SetFormFlightType((int) FlightType.OneWay);
                    ChangeFlightTypeButtonsBackground(FlightType.OneWay);
                    LReturnContainer.Visibility = ViewStates.Gone;
                    _lMultiCityContainer.Visibility = ViewStates.Gone;
                    _olFlight.SetDrawOrder(2);
                    break;
                default:
                    // An unexpected sender id is only logged under Tag.
                    Android.Util.Log.Debug(Tag, view.Id.ToString());
                    break;
            }
        }
        
        /// <summary>
        /// Enables the lowest disabled leg from 2 to 5 and sets its departure text. For example,
        /// with legs 2 and 3 on, leg 4 is enabled. With all four on, nothing changes and only the
        /// refresh and scroll run.
        /// </summary>
        private void BtnMultiCityPlusOnClick(object sender, EventArgs eventArgs)
        {
            if (!ViewModel.Flight2Enabled)
            {
                ViewModel.Flight2Enabled = true;
                SetTvFlight2DepartureText();
            }
            else if (!ViewModel.Flight3Enabled)
            {
                ViewModel.Flight3Enabled = true;
                SetTvFlight3DepartureText();
            }
            else if (!ViewModel.Flight4Enabled)
            {
                ViewModel.Flight4Enabled = true;
                SetTvFlight4DepartureText();
            }
            else if (!ViewModel.Flight5Enabled)
            {
                ViewModel.Flight5Enabled = true;
                SetTvFlight5DepartureText();
            }

            SwitchFlightContainersVisibility();
            SwitchMultiCityPlusMinusButtonsVisibility();
            
            var scroll = InflatedView.FindViewById<ScrollView>(Resource.Id.InflinerFormFlight_Scroll);
            // The scroll is posted so it runs after the newly shown leg is laid out; run at once,
            // it would use the old content height.
            scroll.Post(() =>
            {
                scroll.FullScroll(FocusSearchDirection.Down);
            });
        }

        /// <summary>
        /// Disables the highest enabled leg, checking from 5 down to 2. For example, with legs 2 to
        /// 4 on, leg 4 goes off. With none on, only the refresh runs.
        /// </summary>
        private void BtnMultiCityMinusOnClick(object sender, EventArgs e)
        {
            if (ViewModel.Flight5Enabled)
            {
                ViewModel.Flight5Enabled = false;
            }
            else if (ViewModel.Flight4Enabled)
            {
                ViewModel.Flight4Enabled = false;
            }
            else if (ViewModel.Flight3Enabled)
            {
                ViewModel.Flight3Enabled = false;
            }
            else if (ViewModel.Flight2Enabled)
            {
                ViewModel.Flight2Enabled = false;
            }

            SwitchFlightContainersVisibility();
            SwitchMultiCityPlusMinusButtonsVisibility();
        }

        /// <summary>
        /// Toggles the traveler panel between Visible and Gone; CheckNeedHideSoftKeyboard also
        /// closes it on outside taps.
        /// </summary>
        private void LTravelersHeaderOnClick(object sender, EventArgs eventArgs)
        {
            if (LTravelersContainer == null)
                return; 
            
            ViewHelper.Visibility(LTravelersContainer, LTravelersContainer.Visibility == ViewStates.Gone
                ? ViewStates.Visible
                : ViewStates.Gone);
        }
        
        private void ImageHistorryButton_Click(object sender, EventArgs e)
        {
            // Delegates to the view model's OpenHistory.
            ViewModel.OpenHistory();
        }

        #endregion
    }
}
