/*
 * Adds the fifth-leg origin and destination airport fields to the flight form, on top of the
 * fifth-leg date layer it extends. Each override calls its base first, so the date layer has found
 * its views and read the departure date before this layer touches its own. Choosing an airport,
 * either by tapping a list row or through a filter that ends in one airport, writes the code and
 * id to the view model. The formatted text is then posted into the field on the main thread, with
 * filtering paused so no new search starts. Clear buttons follow the view model's Tmp text, and
 * clear taps run through ActionQueue and the view model's clear commands.
 */
using System;
using System.ComponentModel;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Controls;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.Resources;
using Fenrolix.Services.DataStore;
using Fenrolix.ViewModels.Form;

namespace Fenrolix.Droid.Fragments
{
    /// <summary>
    /// Fifth-leg airport fields; works like the fourth-leg class, and its base layers set up first.
    /// </summary>
    public abstract class FormFlight5Fragment : FormFlight5DatesChangeFragment
    {
        /// <summary>
        /// Kept as fields so SetTextFrom5 and SetTextTo5 can set ClickedText. Those methods are
        /// only reached through handlers that are attached after the adapter is built, so the field
        /// is set by then.
        /// </summary>
        private AirportAdapter _fromAdapter;
        private AirportAdapter _toAdapter;

        /// <summary>
        /// Found in InitControls and left protected, so the subclass layers can move focus or open
        /// the keyboard on these views.
        /// </summary>
        protected DelayAutoCompleteTextView EditFlyingFrom5;
        protected DelayAutoCompleteTextView EditFlyingTo5;

        protected override void InitControls()
        {
            base.InitControls();

            // Must run before InitControlPropertiesFromViewModel, which uses both views.
            EditFlyingFrom5 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.mainFromFlightEditTextView5);
            EditFlyingTo5 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.mainToFlightEditTextView5);


        }

        protected override void InitControlProperties()
        {
            // Runs the clear-button check once at setup, so a button matches any text the view
            // model already holds before the first property change arrives.
            base.InitControlProperties();
            // Does nothing while the Tmp text is null.
            SwitchVisibilityImageViewFrom5Clear();
            SwitchVisibilityImageViewTo5Clear();

        }

        protected override void InitControlPropertiesFromViewModel()
        {
            // After this call the date layer has already filled its cached departure date from the
            // view model.
            base.InitControlPropertiesFromViewModel();

            SetViewProperty(Resource.Id.tvFlyingFrom5, "Text", ViewModel.TextDeparture);
            
            // The from-field is wired first. Its setup is wrapped in a try, so a failure there
            // still lets SetEditTo5 run.
            SetEditFrom5();
            SetEditTo5();

            // The date view first gets the departure label, which SetTvFlight5DepartureText then
            // replaces with the date.
            InflatedView.FindViewById<TextView>(Resource.Id.tvFlight5DepartureDate).Text = ViewModel.TextDeparture;           

            // Shows the date the base call at the top of this method cached, formatted in the
            // device date format.
            SetTvFlight5DepartureText();
        }


        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();
            SetClickEventHandler(Resource.Id.ivClearFlyingFrom5, OnClickClearFrom5);
            // Paired with UnsetEventHandlers, which removes the same delegates.
            SetClickEventHandler(Resource.Id.ivClearFlyingTo5, OnClickClearTo5);
        }

        protected override void UnsetEventHandlers()
        {
            // Each removal passes the same method group that SetEventHandlers attached, so the
            // delegates compare equal and the handlers really come off.
            base.UnsetEventHandlers();
            UnsetClickEventHandler(Resource.Id.ivClearFlyingFrom5, OnClickClearFrom5);
            UnsetClickEventHandler(Resource.Id.ivClearFlyingTo5, OnClickClearTo5);
        }
        private void OnClickClearFrom5(object o, EventArgs eventArgs)
        {
            // Skipped once the form is off screen; the keyboard opens before the field is cleared.
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen) return;

                ShowSoftKeyboard(EditFlyingFrom5);
                // The command is run with a null parameter; clearing the text also changes the Tmp
                // value, which updates the clear button through ViewModelOnPropertyChanged.
                ViewModel.ClearFlyingFrom5Command.Execute(null);
            });
        }

        private void OnClickClearTo5(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen) return;

                ShowSoftKeyboard(EditFlyingTo5);
                ViewModel.ClearFlyingTo5Command.Execute(null);
            });
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {

            // The base call comes first so the date layer can update its cached date for
            // FormFlight5DepartureDate. The two checks below are separate, and a property name
            // that matches neither changes nothing here.
            base.ViewModelOnPropertyChanged(sender, args);

            
            // Shows or hides the clear button as the raw text changes.
            if (args.PropertyName.Equals(nameof(FormFlight5ViewModel.FormFlyingFrom5Tmp)))
            {
                SwitchVisibilityImageViewFrom5Clear();
            }

            if (args.PropertyName.Equals(nameof(FormFlight5ViewModel.FormFlyingTo5Tmp)))
            {
                SwitchVisibilityImageViewTo5Clear();
            }
        }
        protected void SwitchVisibilityImageViewFrom5Clear()
        {
            // Null leaves the button unchanged; empty hides it; one or more characters shows it.
            if (ViewModel.FormFlyingFrom5Tmp == null) return;
            // For example, a Tmp value of "J" has length 1 and shows the button, while "" has
            // length 0 and sets it to Gone, which also frees its layout space.
            var status = (ViewModel.FormFlyingFrom5Tmp.Length >= 1)
                           ? ViewStates.Visible
                           : ViewStates.Gone;
            SetViewProperty(Resource.Id.ivClearFlyingFrom5, "Visibility", status);
        }

        protected void SwitchVisibilityImageViewTo5Clear()
        {
            if (ViewModel.FormFlyingTo5Tmp == null) return;
            var status = (ViewModel.FormFlyingTo5Tmp.Length >= 1)
                           ? ViewStates.Visible
                           : ViewStates.Gone;
            SetViewProperty(Resource.Id.ivClearFlyingTo5, "Visibility", status);
        }



        private void SetEditFrom5()
        {
            // Errors while wiring the from-field are logged and swallowed, so setup goes on; the
            // to-field has no such guard.
            try
            {

                EditFlyingFrom5.Hint = ViewModel.TextFlyingFrom;
                EditFlyingFrom5.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbLocation5));

                // SingleAirportId starts from the airport id already stored in the view model, and
                // autofill on a code match is turned on.
                _fromAdapter = new AirportAdapter(Activity, EditFlyingFrom5)
                {
                    EnableAutofillOnCodeMatch = true,
                    SingleAirportId = ViewModel.FormIdFlyingFrom5Airport
                };
                // A single filter result fills in the field the same way a list tap does.
                _fromAdapter.FilterResultSingleItem += airport =>
                {
                    // Builds the same display text as a list tap from code, name, state code and
                    // country code, so both paths leave the field looking the same.
                    var text =AirportStore.FormatAirport(airport.Code,
                                                   airport.Name,
                                                   airport.StateCode,
                                                   airport.CountryCode);

                    // The code and id are written before SetTextFrom5 runs. Its posted callback
                    // then reads FormFlyingTo5 to decide where focus goes.
                    ViewModel.FormFlyingFrom5 = airport.Code;
                    ViewModel.FormIdFlyingFrom5Airport = airport.Id;

                    SetTextFrom5(text);
                };

                // The adapter is attached only after its single-result handler is added, so a
                // filter that finishes at once is still handled.
                EditFlyingFrom5.Adapter = _fromAdapter;
                // Refreshes the clear button whenever this field gains focus.
                EditFlyingFrom5.FocusChange += (sender, args) =>
                {
                    if (args.HasFocus)
                        SwitchVisibilityImageViewFrom5Clear();
                };

                EditFlyingFrom5.ItemClick += (sender, args) =>
                {
                    // Taps on rows that are not airports are ignored.
                    if (!(sender is AutoCompleteTextView autoCompleteTextView)) return;

                    // The row comes from the adapter the sender actually holds, looked up at the
                    // tapped position, not from the _fromAdapter field.
                    if (!(autoCompleteTextView.Adapter.GetItem(args.Position) is Models.AirportJava
                              selectedAirport))
                        return;

                    var text = AirportStore.FormatAirport(selectedAirport.Code,
                                               selectedAirport.Name,
                                               selectedAirport.StateCode,
                                               selectedAirport.CountryCode);

                    ViewModel.FormFlyingFrom5 = selectedAirport.Code;
                    ViewModel.FormIdFlyingFrom5Airport = selectedAirport.Id;

                    SetTextFrom5(text);
                };
            }
            catch (Exception e)
            {
                // Logged under the runtime type name, which is the concrete subclass, not this
                // abstract class.
                Logger.LogError(e, GetType().Name);
            }
        }

        private void SetTextFrom5(string text)
        {
            // Set at once, before the posted text change, so the adapter already holds the chosen
            // text by the time the field changes.
            _fromAdapter.ClickedText = text;
            ViewModel.FormFlyingFrom5AutoFilledFormatted = text;
            // Runs on the main thread after the current callback ends; filtering is off only while
            // the text is set, so no new search starts.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                // Set and reset within the same callback on the main thread, so filtering is off
                // only while the text is assigned.
                EditFlyingFrom5.FilteringDisabled = true;
                EditFlyingFrom5.Text = text;

                // An empty destination gets focus next; otherwise the keyboard is closed.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingTo5))
                    EditFlyingTo5.RequestFocus();
                else
                    HideSoftKeyboard();

                EditFlyingFrom5.FilteringDisabled = false;
            }, null);
        }

        /// <summary>
        /// There is no try here, so an exception reaches InitControlPropertiesFromViewModel and the
        /// date text after it is not set.
        /// </summary>
        private void SetEditTo5()
        {
            EditFlyingTo5.Hint = ViewModel.TextFlyingTo;
            EditFlyingTo5.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbLocation5Landing));
            _toAdapter = new AirportAdapter(Activity, EditFlyingTo5)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdFlyingTo5Airport
            };
            _toAdapter.FilterResultSingleItem += airport =>
            {
                var text = AirportStore.FormatAirport(airport.Code,
                                               airport.Name,
                                               airport.StateCode,
                                               airport.CountryCode);

                // The chained assignment sets FormFlyingTo5AutoFilledCode first, then gives
                // FormFlyingTo5 the same code value.
                ViewModel.FormFlyingTo5 = ViewModel.FormFlyingTo5AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo5Airport = airport.Id;

                SetTextTo5(text);
            };

            EditFlyingTo5.Adapter = _toAdapter;
            EditFlyingTo5.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                    SwitchVisibilityImageViewTo5Clear();
            };

            EditFlyingTo5.ItemClick += (sender, args) =>
            {
                if (!(sender is AutoCompleteTextView autoCompleteTextView)) return;

                if (!(autoCompleteTextView.Adapter.GetItem(args.Position) is Models.AirportJava selectedAirport))
                    return;

                var text = AirportStore.FormatAirport(selectedAirport.Code,
                                               selectedAirport.Name,
                                               selectedAirport.StateCode,
                                               selectedAirport.CountryCode);

                // Same writes as the single-result path, so a tap and an autofill leave the view
                // model in the same state.
                ViewModel.FormFlyingTo5 = ViewModel.FormFlyingTo5AutoFilledCode = selectedAirport.Code;
                ViewModel.FormIdFlyingTo5Airport = selectedAirport.Id;

                SetTextTo5(text);
            };
        }

        /// <summary>
        /// Mirror of SetTextFrom5: when the origin is empty, focus returns to it.
        /// </summary>
        private void SetTextTo5(string text)
        {
            _toAdapter.ClickedText = text;
            ViewModel.FormFlyingTo5AutoFilledFormatted = text;
            // Both posted callbacks read FormFlyingFrom5 and FormFlyingTo5 when they run, not when
            // they are posted, so a value written in between still decides the focus.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                EditFlyingTo5.FilteringDisabled = true;
                EditFlyingTo5.Text = text;

                if (string.IsNullOrEmpty(ViewModel.FormFlyingFrom5))
                    EditFlyingFrom5.RequestFocus();
                else
                    HideSoftKeyboard();

                EditFlyingTo5.FilteringDisabled = false;
            }, null);
        }

    
    }
}
