/*
 * Manages the pick-up and drop-off location inputs of a car form, each an autocomplete box with
 * its own airport-and-city adapter and a clear icon, plus a checkbox that turns the separate
 * drop-off on or off. Each selection path feeds SetViewModelPickupParams or
 * SetViewModelDropoffParams: an item click, a single filter result, or the clear icon. These write
 * the formatted text and ids to the view model, then post the text update to the UI thread through
 * SetTextPickUp or SetTextDropOff. View model property changes enable or disable the drop-off and
 * toggle the clear icons. The adapters are created in InitControlPropertiesFromViewModel, and
 * SetEventHandlers and RestoreQueryAction subscribe to them, so that initialisation must run
 * first.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Helpers;
using Fenrolix.Droid.Models;
using Fenrolix.Helpers;
using Fenrolix.Models.LocationModels;
using Fenrolix.Services.DataStore;
using Fenrolix.ViewModels.Form;
using Application = Android.App.Application;

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormCarLocationFragment : FormCarDatesChangeFragment
    {
        protected DelayAutoCompleteTextView EditPickUp;
        private ImageView _imgPickUpClear;
        private AirportAndCityAdapter _pickUpAdapter;
        protected DelayAutoCompleteTextView EditDropOff;
        private ImageView _imgDropOffClear;
        private AirportAndCityAdapter _dropOffAdapter;
        private FrameLayout _lDropOffContainer;
        private CheckBox _cbReturnDiffLocation;
        /// <summary>
        /// Reset on pause and set after the first DisableDropOff, so the first disable after
        /// resuming does not pop the keyboard onto pick-up; later disables can.
        /// </summary>
        private bool _autoFocusOnPickUp;

        public override void OnPause()
        {
            base.OnPause();
            _autoFocusOnPickUp = false;
        }

        #region Methods

        /// <summary>
        /// The parameterless form clears the drop-off text and focuses it; it is used when the
        /// checkbox turns the separate drop-off on.
        /// </summary>
        private void EnableDropOff() => EnableDropOff(true);

        private void EnableDropOff(bool clear)
        {
            // Both guards return before InitEditDropOff has created the control and its adapter,
            // so an early property change does nothing here.
            if (EditDropOff == null)
            {
                return;
            }

            if (_dropOffAdapter == null)
            {
                return;
            }

            EditDropOff.Enabled = true;
            _lDropOffContainer.Background = ContextCompat.GetDrawable(Activity, Resource.Drawable.border_transparent);
            EditDropOff.SetTextColor(Color.Black);

            // When the view model is restoring from state, the drop-off keeps its saved text
            // instead of being wiped.
            if (clear && !ViewModel.RestoringFromState)
            {
                SetTextDropOff(string.Empty, true);
                ShowSoftKeyboard(EditDropOff);
            }
        }

        private void SetCheckDiffLocation()
        {
            // Setting Checked can raise CheckedChange, which writes the same value back to the
            // view model.
            _cbReturnDiffLocation.Checked = ViewModel.FormReturnToDiffLocation;
            if (ViewModel.FormReturnToDiffLocation) return;
            DisableDropOff();
        }

        private void DisableDropOff()
        {
            if (EditDropOff == null) return;

            ViewModel.FormDropOff = string.Empty;
            // The adapter is detached while the placeholder text is set and reattached afterwards,
            // so the placeholder is not run through the adapter's filter. The clear-icon check
            // treats TextSameDropOff as empty.
            EditDropOff.Adapter = null;
            EditDropOff.Text = ViewModel.TextSameDropOff;
            EditDropOff.Enabled = false;
            EditDropOff.Adapter = _dropOffAdapter;
            if (string.IsNullOrEmpty(ViewModel.FormPickUp) && _autoFocusOnPickUp)
            {
                ShowSoftKeyboard(EditPickUp);
            }

            _autoFocusOnPickUp = true;

            _imgDropOffClear.VisibilityGone();
            _lDropOffContainer.Background = ContextCompat.GetDrawable(Activity, Resource.Drawable.border_grey);
            EditDropOff.SetTextColor(Color.ParseColor("#727272"));
        }

        private void CbReturnDiffLocationOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            // Only the view model is written here; the actual enable or disable happens in
            // ViewModelOnPropertyChanged when the change is reported.
            ViewModel.FormReturnToDiffLocation = checkedChangeEventArgs.IsChecked;
        }

        private void EditPickUpOnFocusChange(object o, View.FocusChangeEventArgs focusChangeEventArgs)
        {
            if (focusChangeEventArgs.HasFocus)
                SwitchVisibilityImgPickUpClear();
        }

        private void EditDropOffOnFocusChange(object o, View.FocusChangeEventArgs focusChangeEventArgs)
        {
            if (focusChangeEventArgs.HasFocus)
                SwitchVisibilityImgDropOffClear();
        }

        #endregion

        #region Queue

        protected override void RestoreQueryAction()
        {
            base.RestoreQueryAction();
            // UnsetEventHandlers nulls both FilterResultSingleItem delegates, so they are
            // subscribed again here when the queued action is restored.
            _pickUpAdapter.FilterResultSingleItem += PickUpFilterResultSingleItem;
            _dropOffAdapter.FilterResultSingleItem += FilterResultSingleItemDropOff;
        }

        #endregion
        
        #region Init
    
        protected override void InitControls()
        {
            base.InitControls();

            if (InflatedView == null)
            {
                return;
            }

            EditPickUp = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.fl_fcl_et_from);
            _imgPickUpClear = InflatedView.FindViewById<ImageView>(Resource.Id.fl_fcl_img_from);
            EditDropOff = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.fl_fcl_et_to);
            _imgDropOffClear = InflatedView.FindViewById<ImageView>(Resource.Id.fl_fcl_img_to);
            _lDropOffContainer = InflatedView.FindViewById<FrameLayout>(Resource.Id.fl_fcl_fl_container_to);
            _cbReturnDiffLocation = InflatedView.FindViewById<CheckBox>(Resource.Id.fl_fcl_cb_return_diff_location);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            EditPickUp.SetViewProperty("Hint", ViewModel.TextPickUp);
            EditDropOff.SetViewProperty("Hint", ViewModel.TextDropOff);
            _cbReturnDiffLocation.SetViewProperty("Text", ViewModel.TextReturnToADifferentLocation);

            InitEditPickUp();
            InitEditDropOff();

            // Posted rather than called, so the checkbox state and any DisableDropOff run after
            // the current UI message, once both inputs and adapters exist.
            Application.SynchronizationContext.Post(_ => SetCheckDiffLocation(), null);

            SwitchVisibilityImgPickUpClear();
            SwitchVisibilityImgDropOffClear();

            // EnableDropOff(false) restyles the field but keeps the drop-off text loaded from the
            // view model.
            if (ViewModel.FormReturnToDiffLocation)
                EnableDropOff(false);
        }

        protected override void InitBindings()
        {
            var set = this.CreateBindingSet<FormCarLocationFragment, FormCarViewModel>();

            // Two-way bindings keep the box texts and FormPickUp/FormDropOff in step, so
            // programmatic text changes in DisableDropOff and SetText* also reach the view model.
            set.Bind(EditPickUp).For("Text").To("FormPickUp").Mode(MvvmCross.Binding.MvxBindingMode.TwoWay);
            set.Bind(EditDropOff).For("Text").To("FormDropOff").Mode(MvvmCross.Binding.MvxBindingMode.TwoWay);

            set.Apply();
        }

        #endregion

        #region PropertyChanged

        protected override void ViewModelOnPropertyChanged(object o, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(o, args);

            if (args.PropertyName.Equals("FormReturnToDiffLocation"))
            {
                if (ViewModel.FormReturnToDiffLocation)
                    EnableDropOff();
                else
                    DisableDropOff();
            }


            if (args.PropertyName.Equals("FormPickUp"))
                SwitchVisibilityImgPickUpClear();

            if (args.PropertyName.Equals("FormDropOff"))
                SwitchVisibilityImgDropOffClear();
        }

        #endregion

        #region Event Handlers
        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();
            EditPickUp.SetTextChangedEventHandler(EditPickUpOnTextChanged);
            EditPickUp.SetDelayAutoCompleteTextViewItemClickEventHandler(OnItemClickEditPickUp);
            EditPickUp.SetDelayAutoCompleteTextViewFocusChangedEventHandler(EditPickUpOnFocusChange);
            _pickUpAdapter.FilterResultSingleItem += PickUpFilterResultSingleItem;
            _imgPickUpClear.Click += OnClickClearPickUp;

            EditDropOff.SetTextChangedEventHandler(OnTextChangedEditDropOff);
            EditDropOff.SetDelayAutoCompleteTextViewItemClickEventHandler(OnItemClickEditDropOff);
            EditDropOff.SetDelayAutoCompleteTextViewFocusChangedEventHandler(EditDropOffOnFocusChange);
            _dropOffAdapter.FilterResultSingleItem += FilterResultSingleItemDropOff;
            _imgDropOffClear.Click += OnClickClearDropOff;

            _cbReturnDiffLocation.CheckedChange += CbReturnDiffLocationOnCheckedChange;
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();
            EditPickUp.UnsetTextChangedEventHandler(EditPickUpOnTextChanged);
            EditPickUp.UnsetDelayAutoCompleteTextViewItemClickEventHandler(OnItemClickEditPickUp);
            EditPickUp.UnsetDelayAutoCompleteTextViewFocusChangedEventHandler(EditPickUpOnFocusChange);
            // Assigning null, not removing one handler, drops every subscriber of the adapter
            // delegate.
            _pickUpAdapter.FilterResultSingleItem = null;
            _imgPickUpClear.Click -= OnClickClearPickUp;

            EditDropOff.UnsetTextChangedEventHandler(OnTextChangedEditDropOff);
            EditDropOff.UnsetDelayAutoCompleteTextViewItemClickEventHandler(OnItemClickEditDropOff);
            EditDropOff.UnsetDelayAutoCompleteTextViewFocusChangedEventHandler(EditDropOffOnFocusChange);
            _dropOffAdapter.FilterResultSingleItem = null;
            _imgDropOffClear.Click -= OnClickClearDropOff;

            _cbReturnDiffLocation.CheckedChange -= CbReturnDiffLocationOnCheckedChange;
        }

        #region DelayAutoCompleteTextView Pick Up

        private void InitEditPickUp()
        {
            if (EditPickUp == null)
            {
                return;
            }

            if (InflatedView == null)
            {
                return;
            }

            EditPickUp.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.fl_fcl_pb));
            // SingleAirportId takes the pick-up airport id and falls back to the city id when the
            // airport id is null.
            _pickUpAdapter = new AirportAndCityAdapter(Activity, EditPickUp)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdPickUpAirport ?? ViewModel.FormIdPickUpCity
            };
            EditPickUp.Adapter = _pickUpAdapter;

            // changeFocus is false so that filling the box at init does not move focus or hide the
            // keyboard.
            SetTextPickUp(ViewModel.FormPickUp, false);
        }

        private void EditPickUpOnTextChanged(object o, Android.Text.TextChangedEventArgs textChangedEventArgs)
        {
            SwitchVisibilityImgPickUpClear();
        }

        private void OnItemClickEditPickUp(object sender, AdapterView.ItemClickEventArgs args)
        {
            var autoComplete = sender as AutoCompleteTextView;
            if (autoComplete == null)
            {
                return;
            }

            // Only AirportJava items are handled; any other item at that position is ignored.
            if (!(autoComplete.Adapter.GetItem(args.Position) is AirportJava airportJava))
            {
                return;
            }

            var airport = GetAirportByJavaOblect(airportJava);
            SetViewModelPickupParams(airport);
        }

        private void PickUpFilterResultSingleItem(Airport airport)
        {
            SetViewModelPickupParams(airport);
        }

        private void OnClickClearPickUp(object o, EventArgs eventArgs)
        {
            // Queued and skipped when the form is off screen; the drop-off clear runs immediately
            // without that check.
            BaseFragment.ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen) return;
                ShowSoftKeyboard(EditPickUp);
                SetViewModelPickupParams(null);
            });
        }

        private void SetViewModelPickupParams(Airport airport)
        {
            // A null airport (from the clear icon) leaves PluginsValues.ToAirport as it was, while
            // the view model fields are still overwritten from the null.
            if (airport != null)
                PluginsValues.ToAirport = airport;

            var formatted = AirportStore.FormatAirportAndCity(airport);
            // The same formatted string goes into both the auto-filled copy and the bound
            // FormPickUp field; the ids come from the airport through the Airport helpers.
            ViewModel.FormPickUpAutoFilledFormatted = formatted;
            ViewModel.FormPickUp = formatted;
            ViewModel.FormIdPickUpAirport = Airport.GetAirportId(airport);
            ViewModel.FormIdPickUpCity = Airport.GetCityId(airport);
            SetTextPickUp(formatted);
        }

        private void SetTextPickUp(string text, bool changeFocus = true)
        {
            // ClickedText is set at once on the adapter, while the box text is updated later on
            // the UI thread.
            _pickUpAdapter.ClickedText = text;

            Application.SynchronizationContext.Post(_ =>
            {
                // Filtering is switched off around the programmatic text set, so the new text does
                // not start a search. It is switched back on before the clear icon is refreshed.
                EditPickUp.FilteringDisabled = true;
                EditPickUp.Text = text;
                if (changeFocus)
                {
                    // Focus moves by the result. An empty text returns focus to pick-up. A filled
                    // pick-up with an empty, focusable drop-off moves to drop-off. Otherwise both
                    // fields are filled, so the keyboard is hidden.
                    if (string.IsNullOrEmpty(text))
                    {
                        EditPickUp.RequestFocus();
                    }
                    else if (string.IsNullOrEmpty(ViewModel.FormDropOff) && EditDropOff.Focusable)
                    {
                        EditDropOff.RequestFocus();
                    }
                    else
                    {
                        HideSoftKeyboard();
                    }
                }
                EditPickUp.FilteringDisabled = false;
                SwitchVisibilityImgPickUpClear();
            }, null);
        }

        private void SwitchVisibilityImgPickUpClear()
        {
            // A null FormPickUp leaves the icon as it is; an empty string hides it and one or more
            // characters show it.
            if (ViewModel.FormPickUp == null)
            {
                return;
            }

            var visibility = ViewModel.FormPickUp.Length >= 1
                ? ViewStates.Visible
                : ViewStates.Gone;
            _imgPickUpClear.Visibility(visibility);
        }
        #endregion

        #region DelayAutoCompleteTextView Drop Off
        private void InitEditDropOff()
        {
            if (EditDropOff == null)
            {
                return;
            }

            if (InflatedView == null)
            {
                return;
            }

            EditDropOff.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.fl_fcl_pb2));
            // Built like the pick-up adapter, from the drop-off airport id with the city id as
            // fallback.
            _dropOffAdapter = new AirportAndCityAdapter(Activity, EditDropOff)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdDropOffAirport ?? ViewModel.FormIdDropOffCity
            };
            EditDropOff.Adapter = _dropOffAdapter;

            SetTextDropOff(ViewModel.FormDropOff, false);
        }

        private void OnTextChangedEditDropOff(object o, Android.Text.TextChangedEventArgs textChangedEventArgs)
        {
            SwitchVisibilityImgDropOffClear();
        }

        private void OnItemClickEditDropOff(object sender, AdapterView.ItemClickEventArgs args)
        {
            var autoComplete = sender as AutoCompleteTextView;
            if (autoComplete == null)
            {
                return;
            }

            if (!(autoComplete.Adapter.GetItem(args.Position) is AirportJava airportJava))
            {
                return;
            }

            var airport = GetAirportByJavaOblect(airportJava);
            SetViewModelDropoffParams(airport);
        }

        private void FilterResultSingleItemDropOff(Airport airport)
        {
            SetViewModelDropoffParams(airport);
        }

        private void OnClickClearDropOff(object o, EventArgs eventArgs)
        {
            // Shows the keyboard on drop-off, then clears it through the same path as a selection,
            // with a null airport; unlike pick-up, no PluginsValues field is touched.
            ShowSoftKeyboard(EditDropOff);
            SetViewModelDropoffParams(null);
        }

        private void SetViewModelDropoffParams(Airport airport)
        {
            var formatted = AirportStore.FormatAirportAndCity(airport);
            ViewModel.FormDropOffAutoFilledFormatted = formatted;
            ViewModel.FormDropOff = formatted;
            ViewModel.FormIdDropOffAirport = Airport.GetAirportId(airport);
            ViewModel.FormIdDropOffCity = Airport.GetCityId(airport);
            SetTextDropOff(formatted);
        }

        private void SetTextDropOff(string text, bool changeFocus = true)
        {
            _dropOffAdapter.ClickedText = text;

            Application.SynchronizationContext.Post(_ =>
            {
                EditDropOff.FilteringDisabled = true;
                EditDropOff.Text = text;
                if (changeFocus)
                {
                    // This mirrors SetTextPickUp, but the move to pick-up has no Focusable check,
                    // because the pick-up box is never disabled here.
                    if (string.IsNullOrEmpty(text))
                    {
                        EditDropOff.RequestFocus();
                    }
                    else if (string.IsNullOrEmpty(ViewModel.FormPickUp))
                    {
                        EditPickUp.RequestFocus();
                    }
                    else
                    {
                        HideSoftKeyboard();
                    }
                }
                EditDropOff.FilteringDisabled = false;
                SwitchVisibilityImgDropOffClear();
            }, null);
        }

        private void SwitchVisibilityImgDropOffClear()
        {
            if (ViewModel.FormDropOff == null)
            {
                return;
            }

            // The icon shows only for non-empty text other than the same-location placeholder; for
            // example FormDropOff equal to TextSameDropOff gives Gone, as it does for "".
            var visibility = ViewModel.FormDropOff.Length >= 1 && !ViewModel.FormDropOff.Equals(ViewModel.TextSameDropOff)
                ? ViewStates.Visible
                : ViewStates.Gone;
            _imgDropOffClear.Visibility(visibility);
        }
        #endregion

        #endregion
    }
}
