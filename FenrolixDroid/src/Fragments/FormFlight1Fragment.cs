/*
 * Handles the origin and destination airport fields: each is an auto-complete text box with its
 * own AirportAdapter, a progress bar and a clear button. The box text is bound both ways to
 * FormFlyingFromTmp or FormFlyingToTmp, while a picked airport (from a list click or from the
 * adapter's FilterResultSingleItem event) is written to the view model code, id and formatted text
 * and to PluginsValues. The displayed text is then reset on the UI thread's synchronization
 * context, and focus moves to whichever field still needs input. The adapters are created in
 * InitControlPropertiesFromViewModel, so that step has to run before SetEventHandlers and
 * RestoreQueryAction subscribe to their events.
 */
using System;
using System.Threading;
using Android.App;
using Android.Runtime;
using Android.Text;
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

namespace Fenrolix.Droid.Fragments
{
    public abstract class FormFlight1Fragment : FormFlight1DatesChangeFragment
    {
        private AirportAdapter _fromAdapter;
        private AirportAdapter _toAdapter;
        protected DelayAutoCompleteTextView EditFrom;
        protected DelayAutoCompleteTextView EditTo;

        protected override void InitControls()
        {
            base.InitControls();
            EditFrom = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.textFlyingFrom);
            EditTo = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.textFlyingTo);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            InitEditFrom();
            InitEditTo();
        }

        protected override void InitBindings()
        {
            base.InitBindings();
            var bindingSet = this.CreateBindingSet<FormFlight1Fragment, FormFlightViewModel>();
            // Two-way binding keeps the typed text in the Tmp properties, which is what the
            // clear-button visibility checks read.
            bindingSet.Bind(EditFrom).For("Text").To(vm => vm.FormFlyingFromTmp).Mode(MvvmCross.Binding.MvxBindingMode.TwoWay);
            bindingSet.Bind(EditTo).For("Text").To(vm => vm.FormFlyingToTmp).Mode(MvvmCross.Binding.MvxBindingMode.TwoWay);
            bindingSet.Apply();
        }

        protected override void RestoreQueryAction()
        {
            base.RestoreQueryAction();
            // Resubscribes the single-result events that UnsetEventHandlers removed by setting
            // them to null.
            _fromAdapter.FilterResultSingleItem += FilterResultSingleItemFrom;
            _toAdapter.FilterResultSingleItem += FilterResultSingleItemTo;
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            EditFrom.TextChanged += OnTextChangedEditFrom;
            EditFrom.ItemClick += OnItemClickEditFrom;
            EditFrom.FocusChange += OnFocusChangeEditFrom;
            _fromAdapter.FilterResultSingleItem += FilterResultSingleItemFrom;
            SetClickEventHandler(Resource.Id.textFlyingFromClear, OnClickFromClear);

            EditTo.TextChanged += OnTextChangedEditTo;
            EditTo.ItemClick += OnItemClickEditTo;
            EditTo.FocusChange += OnFocusChangeEditTo;
            _toAdapter.FilterResultSingleItem += FilterResultSingleItemTo;
            SetClickEventHandler(Resource.Id.textFlyingToClear, OnClickToClear);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            EditFrom.TextChanged -= OnTextChangedEditFrom;
            EditFrom.ItemClick -= OnItemClickEditFrom;
            EditFrom.FocusChange -= OnFocusChangeEditFrom;
            // Assigning null drops every subscriber on the adapter event, not only this fragment's
            // handler.
            _fromAdapter.FilterResultSingleItem = null;
            UnsetClickEventHandler(Resource.Id.textFlyingFromClear, OnClickFromClear);

            EditTo.TextChanged -= OnTextChangedEditTo;
            EditTo.ItemClick -= OnItemClickEditTo;
            EditTo.FocusChange -= OnFocusChangeEditTo;
            _toAdapter.FilterResultSingleItem = null;
            UnsetClickEventHandler(Resource.Id.textFlyingToClear, OnClickToClear);
        }


        private void InitEditFrom()
        {
            // Any failure while setting up the origin box is logged under the concrete fragment's
            // type name and does not stop InitEditTo from running.
            try
            {
                EditFrom.Hint = ViewModel.TextFlyingFrom;

                EditFrom.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbFlyingFrom));
                // The adapter starts from the saved origin airport id and may autofill when the
                // typed text matches an airport code.
                _fromAdapter = new AirportAdapter(Activity, EditFrom) { EnableAutofillOnCodeMatch = true, SingleAirportId = ViewModel.FormIdFlyingFromAirport };
                EditFrom.Adapter = _fromAdapter;

                // Focus is left alone on first display; only later selections move it.
                SetTextFrom(ViewModel.FormFlyingFromTmp, false);
            }
            catch (Exception e)
            {
                Logger.LogError(e, GetType().Name);
            }
        }

        private void OnTextChangedEditFrom(object o, TextChangedEventArgs textChangedEventArgs)
        {
            SwitchVisibilityFromClear();
        }

        private void OnItemClickEditFrom(object sender, AdapterView.ItemClickEventArgs args)
        {
            if (!(sender is AutoCompleteTextView textView))
                return;
            // The item is read back from the adapter at the clicked position; anything that is not
            // an AirportJava is ignored.
            if (!(textView.Adapter.GetItem(args.Position) is AirportJava airportJava))
                return;

            var airport = GetAirportByJavaOblect(airportJava);
            SetViewModelFromParams(airport);
        }

        private void FilterResultSingleItemFrom(Airport airport)
        {
            SetViewModelFromParams(airport);
        }

        private void OnClickFromClear(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (FormOnScreen == false)
                    return;
                ShowSoftKeyboard(EditFrom);
                SetViewModelFromParams(null);
            });
        }

        private void SetViewModelFromParams(Airport airport)
        {
            // The formatted text is computed from the airport, or from null on a clear, and is
            // both stored and shown in the box.
            var formattedAirport = AirportStore.FormatAirport(airport);
            ViewModel.FormFlyingFromAutoFilledFormatted = formattedAirport;
            if (airport != null)
            {
                ViewModel.FormFlyingFrom = airport.Code;
                PluginsValues.FromAirport = airport;
            }
            else
            {
                // A clear blanks the code, as on the destination side.
                ViewModel.FormFlyingFrom = string.Empty;
            }

            // The id is always rewritten, so a clear also resets FormIdFlyingFromAirport through
            // GetAirportId(null).
            ViewModel.FormIdFlyingFromAirport = Airport.GetAirportId(airport);
            SetTextFrom(formattedAirport);
        }

        private void SetTextFrom(string text, bool changeFocus = true)
        {
            // The adapter is given the new text right away, while the box itself is updated later
            // in the posted callback.
            _fromAdapter.ClickedText = text;

            // The text and focus updates are posted to the application's synchronization context
            // rather than run inline.
            Android.App.Application.SynchronizationContext.Post(new SendOrPostCallback(unused =>
            {
                // FilteringDisabled is held true while the text is written and the focus is moved,
                // then turned off again at the end of the callback.
                EditFrom.FilteringDisabled = true;
                EditFrom.Text = text;

                if (changeFocus)
                {
                    // Focus order: an empty origin keeps focus here, a filled origin with no
                    // destination code moves it to EditTo, and with both codes set the keyboard is
                    // hidden.
                    if (string.IsNullOrEmpty(text))
                    {
                        EditFrom.RequestFocus();
                    }
                    else if (string.IsNullOrEmpty(ViewModel.FormFlyingTo))
                    {
                        EditTo.RequestFocus();
                    }
                    else
                    {
                        HideSoftKeyboard();
                    }
                }
                EditFrom.FilteringDisabled = false;
            }), null);
        }

        protected void SwitchVisibilityFromClear()
        {
            // With a null Tmp value the clear button keeps whatever visibility it had; an empty
            // string hides it and any character shows it.
            if (ViewModel.FormFlyingFromTmp == null)
                return;

            var toSet = ViewModel.FormFlyingFromTmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.textFlyingFromClear, "Visibility", toSet);
        }

        private void OnFocusChangeEditFrom(object o, View.FocusChangeEventArgs args)
        {
            // Only gaining focus updates the button; losing focus leaves it unchanged.
            if (args.HasFocus)
            {
                SwitchVisibilityFromClear();
            }
        }

        private void InitEditTo()
        {
            // Unlike the origin box, destination setup has no try block, so an exception here is
            // not caught in this method.
            EditTo.Hint = ViewModel.TextFlyingTo;

            EditTo.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbFlyingTo));
            _toAdapter = new AirportAdapter(Activity, EditTo) { EnableAutofillOnCodeMatch = true, SingleAirportId = ViewModel.FormIdFlyingToAirport };
            EditTo.Adapter = _toAdapter;

            SetTextTo(ViewModel.FormFlyingToTmp, false);
        }

        private void OnTextChangedEditTo(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            SwitchVisibilityToClear();
        }

        private void OnItemClickEditTo(object sender, AdapterView.ItemClickEventArgs args)
        {
            if (!(sender is AutoCompleteTextView textView))
                return;
            if (!(textView.Adapter.GetItem(args.Position) is AirportJava airportJava))
                return;

            var airport = GetAirportByJavaOblect(airportJava);
            SetViewModelToParams(airport);
        }

        private void FilterResultSingleItemTo(Airport airport)
        {
            SetViewModelToParams(airport);
        }

        private void OnClickToClear(object sender, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (FormOnScreen == false)
                    return;

                ShowSoftKeyboard(EditTo);
                SetViewModelToParams(null);
            });
        }

        private void SetViewModelToParams(Airport airport)
        {
            var formattedAirport = AirportStore.FormatAirport(airport);
            ViewModel.FormFlyingToAutoFilledFormatted = formattedAirport;
            if (airport != null)
            {
                // The destination side also stores the code in FormFlyingToAutoFilledCode, which
                // the origin side has no counterpart for.
                ViewModel.FormFlyingTo = ViewModel.FormFlyingToAutoFilledCode = airport.Code;
                PluginsValues.ToAirport = airport;
            }
            else
            {
                ViewModel.FormFlyingTo = string.Empty;
            }
            ViewModel.FormIdFlyingToAirport = Airport.GetAirportId(airport);
            SetTextTo(formattedAirport);
        }

        private void SetTextTo(string text, bool changeFocus = true)
        {
            _toAdapter.ClickedText = text;
            // The formatted destination text is written to the view model here as well, so initial
            // setup through InitEditTo also sets it.
            ViewModel.FormFlyingToAutoFilledFormatted = text;
            Android.App.Application.SynchronizationContext.Post(new SendOrPostCallback(unused =>
            {
                // ClickedText is set again inside the callback, so the adapter holds the text at
                // the moment the box changes.
                _toAdapter.ClickedText = text;
                EditTo.FilteringDisabled = true;
                EditTo.Text = text;

                if (changeFocus)
                {
                    // Mirror of the origin rule: empty text keeps focus on EditTo, a missing
                    // origin code sends focus to EditFrom, otherwise the keyboard is hidden.
                    if (string.IsNullOrEmpty(text))
                    {
                        EditTo.RequestFocus();
                    }
                    else if (string.IsNullOrEmpty(ViewModel.FormFlyingFrom))
                    {
                        EditFrom.RequestFocus();
                    }
                    else
                    {
                        HideSoftKeyboard();
                    }
                }
                EditTo.FilteringDisabled = false;
            }), null);
        }

        protected void SwitchVisibilityToClear()
        {
            if (ViewModel.FormFlyingToTmp == null)
                return;
            // A single character is enough to show the clear button, for example a Tmp value of
            // "L" makes it visible.
            var toSet = ViewModel.FormFlyingToTmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.textFlyingToClear, "Visibility", toSet);
        }

        private void OnFocusChangeEditTo(object o, View.FocusChangeEventArgs args)
        {
            if (args.HasFocus)
            {
                SwitchVisibilityToClear();
            }
        }
    }
}
