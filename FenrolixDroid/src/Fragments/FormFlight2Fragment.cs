/*
 * Connects the second flight's origin and destination autocomplete fields to airport suggestions
 * and to the view model, on top of the date handling inherited from
 * FormFlight2DatesChangeFragment. Each field gets its own AirportAdapter. An airport reaches the
 * view model in one of two ways: the adapter raises its single-result event, or the user taps a
 * suggestion. Both ways store the airport code and id, then show the formatted name through
 * SetTextFrom2 or SetTextTo2. The clear buttons run the view model's clear commands, and their
 * visibility follows the temporary text properties reported through property changes. Every
 * override here calls its base first, so the inherited controls are set up before these.
 */
namespace Fenrolix.Droid.Fragments
{
    using System;
    using System.ComponentModel;
    using Adapters;
    using Android.Widget;
    using Controls;
    using Helpers;
    using Models;
    using ViewModels.Form;
    using Android.Runtime;
    using Android.Views;
    using Android.Support.Design.Widget;
    using Android.Support.V7.Widget;
    using Android.Support.V4.Widget;
    using Fenrolix.Helpers;
    using Fenrolix.Services.DataStore;

    public abstract class FormFlight2Fragment : FormFlight2DatesChangeFragment
    {
        /// <summary>
        /// One adapter per field; SetTextFrom2 and SetTextTo2 store the chosen text in the matching
        /// adapter's ClickedText.
        /// </summary>
        private AirportAdapter _fromAdapter;
        private AirportAdapter _toAdapter;
        protected DelayAutoCompleteTextView EditFlyingFrom2;
        protected DelayAutoCompleteTextView EditFlyingTo2;

        protected override void InitControls()
        {
            base.InitControls();

            EditFlyingFrom2 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.form_flying_from_2_edit_text);
            EditFlyingTo2 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.form_flying_to_2_edit_text);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();

            // Sets each clear button's starting visibility from the view model's current temporary
            // text.
            SwitchVisibilityImageViewFrom2Clear();
            SwitchVisibilityImageViewTo2Clear();
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            // The title label is filled from the view model before the two airport fields are
            // configured.
            SetViewProperty(Resource.Id.form_flight_2_departure_title, "Text", ViewModel.TextDeparture);

            SetEditFrom2();
            SetEditTo2();
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            SetClickEventHandler(Resource.Id.form_flying_from_2_clear_image_view, OnClickClearFrom2);
            SetClickEventHandler(Resource.Id.form_flying_to_2_clear_image_view, OnClickClearTo2);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(Resource.Id.form_flying_from_2_clear_image_view, OnClickClearFrom2);
            UnsetClickEventHandler(Resource.Id.form_flying_to_2_clear_image_view, OnClickClearTo2);
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // The two checks are separate ifs, so each notification updates only the clear button
            // that belongs to its property.
            if (args.PropertyName.Equals(nameof(FormFlight2ViewModel.FormFlyingFrom2Tmp)))
            {
                SwitchVisibilityImageViewFrom2Clear();
            }
            if (args.PropertyName.Equals(nameof(FormFlight2ViewModel.FormFlyingTo2Tmp)))
            {
                SwitchVisibilityImageViewTo2Clear();
            }
        }

        private void OnClickClearFrom2(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen)
                    return;

                // The keyboard is shown for the field before its clear command runs, so the user
                // can type a new airport at once.
                ShowSoftKeyboard(EditFlyingFrom2);
                ViewModel.ClearFlyingFrom2Command.Execute(null);
            });
        }

        private void OnClickClearTo2(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen)
                    return;

                ShowSoftKeyboard(EditFlyingTo2);
                ViewModel.ClearFlyingTo2Command.Execute(null);
            });
        }

        protected void SwitchVisibilityImageViewFrom2Clear()
        {
            // A null value leaves the button's visibility as it was. Only a non-null string
            // switches it: "" gives Gone and "L" gives Visible.
            if (ViewModel.FormFlyingFrom2Tmp == null)
                return;

            ViewStates viewState = ViewModel.FormFlyingFrom2Tmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.form_flying_from_2_clear_image_view, "Visibility", viewState);
        }

        protected void SwitchVisibilityImageViewTo2Clear()
        {
            if (ViewModel.FormFlyingTo2Tmp == null)
                return;

            ViewStates viewState = ViewModel.FormFlyingTo2Tmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.form_flying_to_2_clear_image_view, "Visibility", viewState);
        }

        private void SetEditFrom2()
        {
            try
            {
                EditFlyingFrom2.Hint = ViewModel.TextFlyingFrom;
                EditFlyingFrom2.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.form_flying_from_2_progress_bar));

                // The adapter is configured before it is attached to the field. The
                // FilterResultSingleItem handler and the ItemClick handler below apply an airport
                // to the view model in the same way, so a change to one should be copied to the
                // other.
                _fromAdapter = new AirportAdapter(Activity, EditFlyingFrom2)
                {
                    EnableAutofillOnCodeMatch = true,
                    SingleAirportId = ViewModel.FormIdFlyingFrom2Airport
                };
                _fromAdapter.FilterResultSingleItem += (airport) =>
                {
                    string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                    ViewModel.FormFlyingFrom2 = airport.Code;
                    ViewModel.FormIdFlyingFrom2Airport = airport.Id;
                    SetTextFrom2(formattedAirport);
                };

                EditFlyingFrom2.Adapter = _fromAdapter;

                // Gaining focus re-evaluates the clear button; losing focus changes nothing.
                EditFlyingFrom2.FocusChange += (sender, args) =>
                {
                    if (args.HasFocus)
                    {
                        SwitchVisibilityImageViewFrom2Clear();
                    }
                };
                EditFlyingFrom2.ItemClick += (sender, args) =>
                {
                    // Both pattern checks return without writing anything if the sender is not an
                    // AutoCompleteTextView or the tapped item is not an AirportJava.
                    if (!(sender is AutoCompleteTextView view))
                        return;

                    if (!(view.Adapter.GetItem(args.Position) is AirportJava airport))
                        return;

                    string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                    ViewModel.FormFlyingFrom2 = airport.Code;
                    ViewModel.FormIdFlyingFrom2Airport = airport.Id;
                    SetTextFrom2(formattedAirport);
                };
            }
            catch (Exception e)
            {
                // Any exception during setup is logged under the concrete fragment type's name and
                // not rethrown, so the steps after the failing one do not run.
                Logger.LogError(e, GetType().Name);
            }
        }

        private void SetTextFrom2(string text)
        {
            // The adapter and the view model receive the text immediately. The edit-text changes
            // are posted to the application's synchronization context and run later, outside the
            // current adapter or click callback.
            _fromAdapter.ClickedText = text;
            ViewModel.FormFlyingFrom2AutoFilledFormatted = text;
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                // FilteringDisabled is true only while Text is assigned and is reset in the same
                // posted action.
                EditFlyingFrom2.FilteringDisabled = true;
                EditFlyingFrom2.Text = text;
                // Focus moves to the other field when its code is still empty, and otherwise the
                // keyboard is hidden. Choosing an origin while no destination is set puts focus on
                // the destination field.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingTo2))
                {
                     EditFlyingTo2.RequestFocus();
                }
                else
                {
                    HideSoftKeyboard();
                }
                EditFlyingFrom2.FilteringDisabled = false;
                
            }, null);
        }
        private void SetEditTo2()
        {
            EditFlyingTo2.Hint = ViewModel.TextFlyingTo;
            EditFlyingTo2.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.form_flying_to_2_progress_bar));

            _toAdapter = new AirportAdapter(Activity, EditFlyingTo2)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdFlyingTo2Airport
            };
            _toAdapter.FilterResultSingleItem += (airport) =>
            {
                string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                // Unlike the origin path, the destination path also stores the code in
                // FormFlyingTo2AutoFilledCode through the chained assignment.
                ViewModel.FormFlyingTo2 = ViewModel.FormFlyingTo2AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo2Airport = airport.Id;
                SetTextTo2(formattedAirport);
            };

            EditFlyingTo2.Adapter = _toAdapter;

            EditFlyingTo2.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    SwitchVisibilityImageViewTo2Clear();
                }
            };
            EditFlyingTo2.ItemClick += (sender, args) =>
            {
                if (!(sender is AutoCompleteTextView view))
                    return;

                if (!(view.Adapter.GetItem(args.Position) is AirportJava airport))
                    return;

                string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                // Same three view-model writes as the single-result handler above, including the
                // auto-filled code.
                ViewModel.FormFlyingTo2 = ViewModel.FormFlyingTo2AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo2Airport = airport.Id;
                SetTextTo2(formattedAirport);
            };
        }

        private void SetTextTo2(string text)
        {
            _toAdapter.ClickedText = text;
            ViewModel.FormFlyingTo2AutoFilledFormatted = text;
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                EditFlyingTo2.FilteringDisabled = true;
                EditFlyingTo2.Text = text;
                // Mirrors SetTextFrom2: an empty origin code sends focus back to the origin field,
                // and otherwise the keyboard is hidden.
                if(string.IsNullOrEmpty(ViewModel.FormFlyingFrom2))
                {
                    EditFlyingFrom2.RequestFocus();
                }
                else
                {
                    HideSoftKeyboard();
                }
                EditFlyingTo2.FilteringDisabled = false;

            }, null);
        }
    }
}
