/*
 * Drives the fourth flight's departure and destination airport fields. Each autocomplete box gets
 * an AirportAdapter. An airport chosen from the dropdown or delivered by the adapter's
 * single-result event is formatted with AirportStore.FormatAirport, stored as code and id on the
 * view model, and written back into the box on the UI thread. Clear buttons beside each box empty
 * the entry through view-model commands, and their visibility follows the view model's temporary
 * text for that box. After a box is filled, focus moves to the other box if it is still empty;
 * otherwise the keyboard is hidden.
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
    public abstract class FormFlight4Fragment : FormFlight4DatesChangeFragment
    {
        /// <summary>
        /// Kept as fields because SetTextFrom4 and SetTextTo4 write ClickedText back to them; both
        /// are built in InitControlPropertiesFromViewModel.
        /// </summary>
        private AirportAdapter _fromAdapter;
        private AirportAdapter _toAdapter;

        protected DelayAutoCompleteTextView EditFlyingFrom4;


        protected DelayAutoCompleteTextView EditFlyingTo4;

        protected override void InitControls()
        {
            base.InitControls();


            EditFlyingFrom4 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.mainFromFlightEditTextView4);
            EditFlyingTo4 = InflatedView.FindViewById<DelayAutoCompleteTextView>(Resource.Id.mainToFlightEditTextView4);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();

           

            SwitchVisibilityImageViewFrom4Clear();
            SwitchVisibilityImageViewTo4Clear();

        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();


            SetViewProperty(Resource.Id.tvFlyingFrom4, "Text", ViewModel.TextDeparture);


            // The adapters are created here, so SetTextFrom4 and SetTextTo4 can only run after
            // this step.
            SetEditFrom4();
            SetEditTo4();
            SetTvFlight4DepartureText();
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();
            SetClickEventHandler(Resource.Id.ivClearFlyingFrom4, OnClickClearFrom4);
            SetClickEventHandler(Resource.Id.ivClearFlyingTo4, OnClickClearTo4);
        }
        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();
            UnsetClickEventHandler(Resource.Id.ivClearFlyingFrom4, OnClickClearFrom4);
            UnsetClickEventHandler(Resource.Id.ivClearFlyingTo4, OnClickClearTo4);
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.ViewModelOnPropertyChanged(sender, args);
            
            // The two checks are independent ifs, and each toggles only its own clear button when
            // its temporary text changes.
            if (args.PropertyName.Equals(nameof(FormFlight4ViewModel.FormFlyingFrom4Tmp)))
            {
                SwitchVisibilityImageViewFrom4Clear();
            }

            if (args.PropertyName.Equals(nameof(FormFlight4ViewModel.FormFlyingTo4Tmp)))
            {
                SwitchVisibilityImageViewTo4Clear();
            }
        }





        private void OnClickClearFrom4(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                // The clear action is skipped once the form is off screen. Otherwise the keyboard
                // is shown on the field first, and then the view model's clear command runs with
                // no parameter.
                if (!FormOnScreen) return;
                
                ShowSoftKeyboard(EditFlyingFrom4);
                ViewModel.ClearFlyingFrom4Command.Execute(null);
            });
        }

        private void OnClickClearTo4(object o, EventArgs eventArgs)
        {
            ActionQueue.AddAndExecute(() =>
            {
                if (!FormOnScreen) return;
                
                ShowSoftKeyboard(EditFlyingTo4);
                ViewModel.ClearFlyingTo4Command.Execute(null);
            });
        }

        protected void SwitchVisibilityImageViewFrom4Clear()
        {
            // A null temporary text leaves the button as it is. An empty string hides it (Gone),
            // and any text of length 1 or more shows it.
            if (ViewModel.FormFlyingFrom4Tmp == null) return;
            var status = (ViewModel.FormFlyingFrom4Tmp.Length >= 1)
                        ? ViewStates.Visible
                        : ViewStates.Gone;
            SetViewProperty(Resource.Id.ivClearFlyingFrom4, "Visibility", status);
        }

        protected void SwitchVisibilityImageViewTo4Clear()
        {
            if (ViewModel.FormFlyingTo4Tmp == null) return;
            var status = (ViewModel.FormFlyingTo4Tmp.Length >= 1)
                        ? ViewStates.Visible
                        : ViewStates.Gone;
            SetViewProperty(Resource.Id.ivClearFlyingTo4, "Visibility", status);
        }


        private void SetEditFrom4()
        {
            try {

                EditFlyingFrom4.Hint = ViewModel.TextFlyingFrom;
                EditFlyingFrom4.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbLocation4));



                // EnableAutofillOnCodeMatch and SingleAirportId are handed to the adapter;
                // SingleAirportId starts from the airport id already held by the view model.
                _fromAdapter = new AirportAdapter(Activity, EditFlyingFrom4)
                {
                    EnableAutofillOnCodeMatch = true,
                    SingleAirportId = ViewModel.FormIdFlyingFrom4Airport
                };
                // This event and ItemClick below end the same way: the code and id go to the view
                // model, and the formatted text goes to SetTextFrom4.
                _fromAdapter.FilterResultSingleItem += airport =>
                {
                    var text = AirportStore.FormatAirport(airport.Code,
                                                   airport.Name,
                                                   airport.StateCode,
                                                   airport.CountryCode);

                    ViewModel.FormFlyingFrom4 = airport.Code;
                    ViewModel.FormIdFlyingFrom4Airport = airport.Id;

                    SetTextFrom4(text);
                };

                EditFlyingFrom4.Adapter = _fromAdapter;
                EditFlyingFrom4.FocusChange += (sender, args) =>
                {
                    if (args.HasFocus)
                        SwitchVisibilityImageViewFrom4Clear();
                };

                EditFlyingFrom4.ItemClick += (sender, args) =>
                {
                    // The pattern checks return quietly when the sender is not an
                    // AutoCompleteTextView or the clicked item is not an AirportJava, so nothing
                    // is stored.
                    if (!(sender is AutoCompleteTextView autoCompleteTextView)) return;

                    if (!(autoCompleteTextView.Adapter.GetItem(args.Position) is Models.AirportJava
                        selectedAirport))
                        return;

                    var text = AirportStore.FormatAirport(selectedAirport.Code,
                                                   selectedAirport.Name,
                                                   selectedAirport.StateCode,
                                                   selectedAirport.CountryCode);

                    ViewModel.FormFlyingFrom4 = selectedAirport.Code;
                    ViewModel.FormIdFlyingFrom4Airport = selectedAirport.Id;

                    SetTextFrom4(text);
                };
            } catch (Exception e) {
                // Any exception during setup is logged under the fragment's runtime type name and
                // then swallowed, so the calling initialisation continues.
                Logger.LogError(e, GetType().Name);
            }
        }

        private void SetTextFrom4(string text)
        {
            // ClickedText and the formatted view-model text are set at once; the box text itself
            // changes later, in the posted callback.
            _fromAdapter.ClickedText = text;
            ViewModel.FormFlyingFrom4AutoFilledFormatted = text;
            // Posting to the application's synchronization context defers the text change and the
            // focus move until the current event handler has returned.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                // FilteringDisabled is on only while Text is assigned, so this write happens with
                // filtering off and later typing filters as usual.
                EditFlyingFrom4.FilteringDisabled = true;
                EditFlyingFrom4.Text = text;

                // Example: after the user chooses a departure airport while FormFlyingTo4 is still
                // empty, focus jumps to the destination box. If a destination is already set, the
                // keyboard is hidden instead.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingTo4))
                    EditFlyingTo4.RequestFocus();
                else
                    HideSoftKeyboard();

                EditFlyingFrom4.FilteringDisabled = false;
            }, null);
        }

        private void SetEditTo4()
        {
            // Mirrors SetEditFrom4 for the destination box, with its own hint, progress bar and
            // adapter.
            EditFlyingTo4.Hint = ViewModel.TextFlyingTo;
            EditFlyingTo4.SetLoadingIndicator(InflatedView.FindViewById<ProgressBar>(Resource.Id.pbLocation4Landing));
            _toAdapter = new AirportAdapter(Activity, EditFlyingTo4)
            {
                EnableAutofillOnCodeMatch = true,
                SingleAirportId = ViewModel.FormIdFlyingTo4Airport
            };
            
            _toAdapter.FilterResultSingleItem += airport =>
            {
                var text = AirportStore.FormatAirport(airport.Code,
                                               airport.Name,
                                               airport.StateCode,
                                               airport.CountryCode);

                // The chained assignment stores the code in both FormFlyingTo4 and
                // FormFlyingTo4AutoFilledCode; the departure side sets only FormFlyingFrom4.
                ViewModel.FormFlyingTo4 = ViewModel.FormFlyingTo4AutoFilledCode = airport.Code;
                ViewModel.FormIdFlyingTo4Airport = airport.Id;

                SetTextTo4(text);
            };

            EditFlyingTo4.Adapter = _toAdapter;
            EditFlyingTo4.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                    SwitchVisibilityImageViewTo4Clear();
            };

            EditFlyingTo4.ItemClick += (sender, args) =>
            {
                if(!(sender is AutoCompleteTextView autoCompleteTextView)) return;

                if(!(autoCompleteTextView.Adapter.GetItem(args.Position) is Models.AirportJava selectedAirport))
                    return;
                
                var text = AirportStore.FormatAirport(selectedAirport.Code,
                                               selectedAirport.Name,
                                               selectedAirport.StateCode,
                                               selectedAirport.CountryCode);

                ViewModel.FormFlyingTo4 = ViewModel.FormFlyingTo4AutoFilledCode = selectedAirport.Code;
                ViewModel.FormIdFlyingTo4Airport = selectedAirport.Id;

                SetTextTo4(text);
            };
        }

        private void SetTextTo4(string text)
        {
            _toAdapter.ClickedText = text;
            ViewModel.FormFlyingTo4AutoFilledFormatted = text;
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                EditFlyingTo4.FilteringDisabled = true;
                EditFlyingTo4.Text = text;

                // Reverse of SetTextFrom4: an empty departure code sends focus back to the
                // departure box; otherwise the keyboard is hidden.
                if (string.IsNullOrEmpty(ViewModel.FormFlyingFrom4))
                    EditFlyingFrom4.RequestFocus();
                else
                    HideSoftKeyboard();

                EditFlyingTo4.FilteringDisabled = false;
            }, null);
        }




    }

}
