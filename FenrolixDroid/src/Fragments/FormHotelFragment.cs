/*
 * Hotel search form that appends a location block to the inherited form and fills an autocomplete
 * field from an AirportAndCityAdapter. An MvvmCross binding set ties the location and both date
 * labels to FormHotelViewModel. A location can be chosen by tapping a suggestion, by the adapter
 * reporting a single filter result, or by the clear icon, which passes a null airport. Each of
 * these ends in SetViewModelLocationParams, which writes the view model and PluginsValues and then
 * posts the text back into the field. While resumed, the fragment also rebuilds the travelers
 * section on OnFormParamsUpdated.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.EventArguments;
using Fenrolix.Extensions;
using Fenrolix.Helpers;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services.DataStore;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Start;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Text;
using MvvmCross.Binding.BindingContext;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, true)]
    public class FormHotelFragment : FormHotelDatesChangeFragment
    {
        DelayAutoCompleteTextView _editLocation;
        ImageView _imageHistorryButton;
        ImageView _imgViewLocationClear;
        /// <summary>
        /// Created in InitEditLocation; SetEventHandlers, RestoreQueryAction and SetTextLocation
        /// dereference it, so they depend on that method having run first.
        /// </summary>
        AirportAndCityAdapter _locationAdapter;

        void ViewModelOnFormParamsUpdated(object source, FormParamsUpdatedEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                // The container's visibility is saved before InitHotelTravelers and restored after
                // it, so a rebuild neither opens nor collapses the section; with no container
                // beforehand it ends up Gone.
                var viewState = ViewStates.Gone;
                if (LRoomTravelersContainer != null)
                {
                    viewState = LRoomTravelersContainer.Visibility;
                }
                InitHotelTravelers();
                LRoomTravelersContainer.Visibility = viewState;
            });
        }

        protected override void RestoreQueryAction()
        {
            base.RestoreQueryAction();

            SetNumberPickerRoom();
            // UnsetEventHandlers clears this event by assigning null, so the handler is attached
            // again here.
            _locationAdapter.FilterResultSingleItem += FilterResultSingleItem;
        }

        public override void OnPause()
        {
            base.OnPause();

            if (ViewModel != null)
            {
                ViewModel.OnFormParamsUpdated -= ViewModelOnFormParamsUpdated;
            }
        }

        /// <summary>
        /// async void: base.OnResume and the subscription run before the await, as Android
        /// requires; the update is raised only after the settings load finishes, so the handler
        /// sees loaded settings.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            if (ViewModel != null)
            {
                // Subscribed in OnResume and removed in OnPause so a paused fragment never handles
                // updates, even one raised after a pause during the await.
                ViewModel.OnFormParamsUpdated += ViewModelOnFormParamsUpdated;
            }
            await HotelStartSettingsStore.Instance.GetSetingsAsync();
            ViewModel?.AfterPropertyChangedEventSet();
        }

        protected override void InflateLayouts()
        {
            base.InflateLayouts();

            // Inflated with a null root, so the inflater applies no layout parameters from the
            // layout's root and AddView supplies defaults.
            var ccFrom = Activity.LayoutInflater.Inflate(Resource.Layout.Form_Hotel_CC_FromTo, null);
            LFormContainer.AddView(ccFrom);
        }

        protected override void InitControls()
        {
            base.InitControls();

            _imageHistorryButton = InflatedView.FindViewById<ImageView>(Resource.Id.imageView_img_historry_button);
            _editLocation = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.Hotel_EditText_Location);
            _imgViewLocationClear = InflatedView.FindViewById<ImageView>(Resource.Id.Hotel_ImageView_ClearLocation);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();

            SetImgWhereResource(Resource.Drawable.ico_flight);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            InitHotelTravelers();
            InitEditLocation();
        }

        protected override void InitBindings()
        {
            base.InitBindings();
            var bindingSet = this.CreateBindingSet<FormHotelFragment, FormHotelViewModel>();

            // Two-way: typing updates FormLocation, and changes to FormLocation, including those
            // made in SetViewModelLocationParams, update the field.
            bindingSet.Bind(_editLocation).For("Text").To(vm => vm.FormLocation).TwoWay();

            // The date labels are looked up again and bound to the view model's display text with
            // no mode given, so the binding's default mode applies.
            var tvFirstDate = InflatedView.FindViewById<TextView>(Resource.Id.TvFirstDate);
            bindingSet.Bind(tvFirstDate).For("Text").To(vm => vm.TextDeparture);

            var tvSecondDate = InflatedView.FindViewById<TextView>(Resource.Id.TvSecondDate);
            bindingSet.Bind(tvSecondDate).For("Text").To(vm => vm.TextReturn);

            // Apply activates the bindings declared above; nothing is bound before this call.
            bindingSet.Apply();
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender ,args);

            if (args.PropertyName.Equals(nameof(FormHotelViewModel.FormLocation)))
            {
                SwitchVisibilityImageViewLocationClear();
            }

            if (args.PropertyName.Equals(nameof(FormHotelViewModel.FormRoomCount)))
            {
                HandleRoomsCountChange();
            }
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();	

            SetClickEventHandler(_imgViewLocationClear, OnClickLocationClear);
            _locationAdapter.FilterResultSingleItem += FilterResultSingleItem;
            _editLocation.ItemClick += OnItemClickEditLocation;
            _imageHistorryButton.Click += ImageHistorryButton_Click;
            ViewHelper.SetTextChangedEventHandler(_editLocation, OnTextChangedEditLocation);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();	
				
            UnsetClickEventHandler(_imgViewLocationClear, OnClickLocationClear);
            // Assigning null removes every handler on the event, not only FilterResultSingleItem.
            _locationAdapter.FilterResultSingleItem = null;
            _editLocation.ItemClick -= OnItemClickEditLocation;
            _imageHistorryButton.Click -= ImageHistorryButton_Click;
            ViewHelper.UnsetTextChangedEventHandler(_editLocation, OnTextChangedEditLocation);
        }

        protected override void CheckNeedHideSoftKeyboard(MotionEvent ev)
        {
            base.CheckNeedHideSoftKeyboard(ev);

            // Here hide means leave the keyboard alone. It starts true for any action other than
            // Up; on Up it becomes true if the touch hit the location field or its clear icon. The
            // keyboard is therefore hidden only for an Up outside both views; lifting a finger on
            // the clear icon leaves it shown.
            var hide = !ev.Action.Equals(MotionEventActions.Up);
            if (!hide)
            {
                hide = _editLocation.CheckIfViewIsTouched(ev);
            }
            if (!hide)
            {
                hide = _imgViewLocationClear.CheckIfViewIsTouched(ev);
            }

            if (!hide)
            {
                HideSoftKeyboard();
            }
        }

        void ImageHistorryButton_Click(object sender, EventArgs e)
        {
            ViewModel.OpenHistory();
        }

        void InitEditLocation()
        {
            _editLocation.Hint = ViewModel.TextLocation;

            _editLocation.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.EditTextLocation_LoadingIndicator));
            // SingleAirportId prefers the city id and falls back to the airport id only when the
            // city id is null.
            _locationAdapter = new AirportAndCityAdapter(Activity, _editLocation) { EnableAutofillOnCodeMatch = true, SingleAirportId = ViewModel.FormIdLocationCity ?? ViewModel.FormIdLocationAirport };

            _editLocation.Adapter = _locationAdapter;
            // Acts on gaining focus only; losing focus leaves the clear icon as it is.
            _editLocation.FocusChange += (object sender, View.FocusChangeEventArgs args) =>
            {
                if (args.HasFocus) 
                {
                    SwitchVisibilityImageViewLocationClear();
                }
            };

            // changeFocus is false, so the initial fill neither moves focus nor hides the
            // keyboard.
            SetTextLocation(ViewModel.FormLocation, false);
        }

        void OnTextChangedEditLocation(object o, TextChangedEventArgs textChangedEventArgs)
        {
            SwitchVisibilityImageViewLocationClear();
        }

        void OnItemClickEditLocation(object sender, AdapterView.ItemClickEventArgs args)
        {
            // Only clicks from an AutoCompleteTextView whose item at that position is an
            // AirportJava change the location; anything else is ignored.
            if (!(sender is AutoCompleteTextView autoCompleteTextView))
            {
                return;
            }

            if ((autoCompleteTextView.Adapter.GetItem(args.Position) is AirportJava airportJava))
            {
                var airport = GetAirportByJavaOblect(airportJava);
                SetViewModelLocationParams(airport);
            }
        }

        void FilterResultSingleItem(Airport airport)
        {
            SetViewModelLocationParams(airport);
        }

        void OnClickLocationClear(object o, EventArgs eventArgs)
        {
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen)
                {
                    return;
                }
                // Shows the keyboard on the field first, then clears the location by passing a
                // null airport.
                ShowSoftKeyboard(_editLocation);
                SetViewModelLocationParams(null);
            });
        }

        void SetViewModelLocationParams(Airport airport)
        {
            // A null airport, as on the clear path, leaves the previous PluginsValues.ToAirport in
            // place, while the view model fields are still overwritten.
            if (airport != null)
            {
                PluginsValues.ToAirport = airport;
            }
            // The same formatted text goes into FormLocationAutoFilledFormatted and FormLocation,
            // and the id helpers receive the airport even when it is null.
            var formLocation = AirportStore.FormatAirportAndCity(airport);
            ViewModel.FormLocationAutoFilledFormatted = formLocation;
            ViewModel.FormLocation = formLocation;
            ViewModel.FormIdLocationAirport = Airport.GetAirportId(airport);
            ViewModel.FormIdLocationCity = Airport.GetCityId(airport);

            SetTextLocation(formLocation);
        }

        void SetTextLocation(string text, bool changeFocus = true)
        {
            // ClickedText is set at once on the calling thread, while the field itself changes
            // later in the posted callback.
            _locationAdapter.ClickedText = text;
            // Post queues the update on the application's synchronization context instead of
            // running it inline.
            Application.SynchronizationContext.Post(_ =>
            {
                // Filtering is switched off while Text is assigned and switched back on
                // afterwards, so the programmatic text is set with filtering disabled.
                _editLocation.FilteringDisabled = true;
                _editLocation.Text = text;

                if (changeFocus)
                {
                    // Empty text focuses the field for fresh input; non-empty text means a choice
                    // was made, so the keyboard is hidden.
                    if (string.IsNullOrEmpty(text))
                    {
                        _editLocation.RequestFocus();
                    }
                    else
                    {
                        HideSoftKeyboard();
                    }
                }

                SwitchVisibilityImageViewLocationClear();
                _editLocation.FilteringDisabled = false;
            }, null);
        }

        void SwitchVisibilityImageViewLocationClear()
        {
            // Reads the view model rather than the field. A null view model or null FormLocation
            // makes the comparison false, giving Gone; for example "" gives Gone and "A" gives
            // Visible.
            _imgViewLocationClear.Visibility = ViewModel?.FormLocation?.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
