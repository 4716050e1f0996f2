/*
 * Connects the third leg's departure and arrival airport fields to the form view model. Typing
 * updates the view model's Tmp text, and each change shows or hides that field's clear button. A
 * list tap or a single filter match writes the airport code and id to the view model, then posts
 * the formatted label to the UI thread and moves focus on or closes the keyboard. Clear buttons
 * run through the action queue and call the view model's clear commands. InitControls must run
 * before the other initialisers, which use the views it finds, and each handler added in
 * SetEventHandlers is removed in UnsetEventHandlers.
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

    /// <summary>
    /// Third-leg airport fields, built like the second leg. Every override calls base first, then
    /// handles only the leg-3 controls.
    /// </summary>
    public abstract class FormFlight3Fragment : FormFlight3DateChangeFragment
    {
        /// <summary>
        /// Each adapter is created in its SetEdit method and kept so the matching SetText method
        /// can set its ClickedText; both stay null until InitControlPropertiesFromViewModel has
        /// run.
        /// </summary>
        private AirportAdapter _fromAdapter;
        private AirportAdapter _toAdapter;
        /// <summary>
        /// These are protected so subclasses can reach the leg-3 fields; they are assigned in
        /// InitControls, and every later step uses them without a null check.
        /// </summary>
        protected DelayAutoCompleteTextView EditFlyingFrom3;
        protected DelayAutoCompleteTextView EditFlyingTo3;

        protected override void InitControls()
        {
            base.InitControls();

            // If either id is absent from the inflated layout, FindViewById returns null and the
            // later setup of that field fails.
            EditFlyingFrom3 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.form_flying_from_3_edit_text);
            EditFlyingTo3 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.form_flying_to_3_edit_text);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();

            // Uses the current Tmp text; while a Tmp value is null, that button keeps its layout
            // visibility.
            SwitchVisibilityImageViewFrom3Clear();
            SwitchVisibilityImageViewTo3Clear();
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            SetViewProperty(Resource.Id.form_flight_3_departure_title, "Text", ViewModel.TextDeparture);

            // Adapters and listeners are attached here, after InitControls has found both fields.
            SetEditFrom3();
            SetEditTo3();

            // The date text is written here as well as in the date fragment's own initialiser, so
            // the label shows once the fields exist.
            SetTvFlight3DepartureText();
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            // Buttons are addressed by resource id, and UnsetEventHandlers removes each one with
            // the same id and method, so the two lists must be kept matching.
            SetClickEventHandler(Resource.Id.form_flying_from_3_clear_image_view, OnClickClearFrom3);
            SetClickEventHandler(Resource.Id.form_flying_to_3_clear_image_view, OnClickClearTo3);
        }

        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetClickEventHandler(Resource.Id.form_flying_from_3_clear_image_view, OnClickClearFrom3);
            UnsetClickEventHandler(Resource.Id.form_flying_to_3_clear_image_view, OnClickClearTo3);
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);

            // Only the two Tmp property names are handled at this level; base has already seen
            // every change first.
            if (args.PropertyName.Equals(nameof(FormFlight3ViewModel.FormFlyingFrom3Tmp)))
            {
                SwitchVisibilityImageViewFrom3Clear();
            }
            if (args.PropertyName.Equals(nameof(FormFlight3ViewModel.FormFlyingTo3Tmp)))
            {
                SwitchVisibilityImageViewTo3Clear();
            }
        }

        private void OnClickClearFrom3(object o, EventArgs eventArgs)
        {
            // Taps while the form is off screen are dropped inside the queued action, not when the
            // click is received.
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen)
                    return;

                ShowSoftKeyboard(EditFlyingFrom3);
                ViewModel.ClearFlyingFrom3Command.Execute(null);
            });
        }

        private void OnClickClearTo3(object o, EventArgs eventArgs)
        {
            // Same steps as departure: drop the tap if the form is off screen, open the keyboard
            // on the arrival field, then run the arrival clear command.
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen)
                    return;

                ShowSoftKeyboard(EditFlyingTo3);
                ViewModel.ClearFlyingTo3Command.Execute(null);
            });
        }

        /// <summary>
        /// Same rule as the other legs: a non-empty text shows the clear button, an empty one hides
        /// it, and null leaves it alone.
        /// </summary>
        protected void SwitchVisibilityImageViewFrom3Clear()
        {
            if (ViewModel.FormFlyingFrom3Tmp == null)
                return;

            // For example, a Tmp text of "L" has length 1 and shows the button, while an empty
            // string sets it to Gone.
            ViewStates viewState = ViewModel.FormFlyingFrom3Tmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.form_flying_from_3_clear_image_view, "Visibility", viewState);
        }

        protected void SwitchVisibilityImageViewTo3Clear()
        {
            if (ViewModel.FormFlyingTo3Tmp == null)
                return;

            ViewStates viewState = ViewModel.FormFlyingTo3Tmp.Length >= 1 ? ViewStates.Visible : ViewStates.Gone;
            SetViewProperty(Resource.Id.form_flying_to_3_clear_image_view, "Visibility", viewState);
        }

        private void SetEditFrom3()
        {
            try
            {
                EditFlyingFrom3.Hint = ViewModel.TextFlyingFrom;
                EditFlyingFrom3.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.form_flying_from_3_progress_bar));

                // The saved third-leg airport id is passed in so a prior choice can be matched
                // again.
                _fromAdapter = new AirportAdapter(Activity, EditFlyingFrom3)
                {
                    EnableAutofillOnCodeMatch = true,
                    SingleAirportId = ViewModel.FormIdFlyingFrom3Airport
                };
                // A single filter match is committed as if it had been picked, setting both the
                // code and the airport id.
                _fromAdapter.FilterResultSingleItem += (airport) =>
                {
                    // FormatAirport builds the shown label from the code, name, state code and
                    // country code; the view model receives only the bare code and id.
                    string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                    ViewModel.FormFlyingFrom3 = airport.Code;
                    ViewModel.FormIdFlyingFrom3Airport = airport.Id;
                    SetTextFrom3(formattedAirport);
                };

                EditFlyingFrom3.Adapter = _fromAdapter;

                // Only gaining focus refreshes the button; losing focus leaves its visibility as
                // it was.
                EditFlyingFrom3.FocusChange += (sender, args) =>
                {
                    if (args.HasFocus)
                    {
                        SwitchVisibilityImageViewFrom3Clear();
                    }
                };
                EditFlyingFrom3.ItemClick += (sender, args) =>
                {
                    // Rows that are not AirportJava are ignored.
                    if (!(sender is AutoCompleteTextView view))
                        return;

                    // args.Position indexes the adapter's current list, so the item read is the
                    // row that was tapped.
                    if (!(view.Adapter.GetItem(args.Position) is AirportJava airport))
                        return;

                    string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                    ViewModel.FormFlyingFrom3 = airport.Code;
                    ViewModel.FormIdFlyingFrom3Airport = airport.Id;
                    SetTextFrom3(formattedAirport);
                };
            }
            catch (Exception e)
            {
                // Errors are logged under the concrete fragment's type name; setup stops at the
                // failing step, so handlers after it may stay unattached.
                Logger.LogError(e, GetType().Name);
            }
        }

        private void SetTextFrom3(string text)
        {
            _fromAdapter.ClickedText = text;
            ViewModel.FormFlyingFrom3AutoFilledFormatted = text;
            // The text is applied on the UI thread with filtering paused, so the formatted label
            // does not start a new search.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                EditFlyingFrom3.FilteringDisabled = true;
                EditFlyingFrom3.Text = text;
                // Focus moves on to arrival while it is empty; otherwise the keyboard closes
                // because the leg is complete.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingTo3))
                {
                    EditFlyingTo3.RequestFocus();
                }
                else
                {
                    HideSoftKeyboard();
                }
                EditFlyingFrom3.FilteringDisabled = false;

            }, null);
        }
        /// <summary>
        /// Builds the arrival field the same way as SetEditFrom3 but with no try/catch, so an
        /// exception here leaves InitControlPropertiesFromViewModel.
        /// </summary>
        private void SetEditTo3()
        {
            EditFlyingTo3.Hint = ViewModel.TextFlyingTo;
            EditFlyingTo3.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.form_flying_to_3_progress_bar));

            _toAdapter = new AirportAdapter(Activity, EditFlyingTo3)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdFlyingTo3Airport
            };
            _toAdapter.FilterResultSingleItem += (airport) =>
            {
                string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                // Arrival picks also write the code to FormFlyingTo3AutoFilledCode through a
                // chained assignment, so both properties get the same code; the departure handlers
                // do not set such a property.
                ViewModel.FormFlyingTo3 = ViewModel.FormFlyingTo3AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo3Airport = airport.Id;
                SetTextTo3(formattedAirport);
            };

            EditFlyingTo3.Adapter = _toAdapter;

            EditFlyingTo3.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    SwitchVisibilityImageViewTo3Clear();
                }
            };
            // The tap path writes the same code, auto-filled code, id and label as the
            // single-match handler, so both ways of choosing leave the view model in the same
            // state.
            EditFlyingTo3.ItemClick += (sender, args) =>
            {
                if (!(sender is AutoCompleteTextView view))
                    return;

                if (!(view.Adapter.GetItem(args.Position) is AirportJava airport))
                    return;

                string formattedAirport = AirportStore.FormatAirport(airport.Code, airport.Name, airport.StateCode, airport.CountryCode);
                ViewModel.FormFlyingTo3 = ViewModel.FormFlyingTo3AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo3Airport = airport.Id;
                SetTextTo3(formattedAirport);
            };
        }

        private void SetTextTo3(string text)
        {
            // Stored before the post, so the adapter and view model already hold the label when
            // the field text changes on the UI thread.
            _toAdapter.ClickedText = text;
            ViewModel.FormFlyingTo3AutoFilledFormatted = text;
            // Posted like the other setters. Filtering is re-enabled in the same call, so later
            // typing searches again.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                EditFlyingTo3.FilteringDisabled = true;
                EditFlyingTo3.Text = text;
                // For example, choosing an arrival while departure is still empty sends focus back
                // to departure; if departure already has a code, the keyboard is hidden instead.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingFrom3))
                {
                    EditFlyingFrom3.RequestFocus();
                }
                else
                {
                    HideSoftKeyboard();
                }
                EditFlyingTo3.FilteringDisabled = false;

            }, null);
        }
    }
}
