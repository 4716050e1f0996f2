/*
 * Runs a cruise search form on Android on top of a web-view form base fragment. It fills seven
 * spinners with titles from CruiseStartSettingsStore, except the day spinner, which uses the view
 * model's CruiseDayList, then selects the entry matching each current view model value. User
 * selections and the over-55 checkbox are written back to the view model. OnResume awaits the
 * settings load before building the spinners, and the view model's form-params event and its
 * property changes rebuild or reselect them later. Each string array is kept beside its spinner
 * because the selection handlers turn a position back into a value by indexing that array.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Helpers;
using Fenrolix.EventArguments;
using Fenrolix.Helpers;
using Fenrolix.Models.CruiseModels;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using Fenrolix.ViewModels.Start;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, true)]
    public class FormCruiseFragment : FormBaseWebViewFragment
    {

        #region properties

        /// <summary>
        /// Each title array is indexed by spinner position in its item-selected handler, so it must
        /// be replaced together with the adapter built from it, or positions would map to the wrong
        /// titles.
        /// </summary>
        private string[] _cruiseDestinations;
        private Spinner _spinnerCruiseDestination;
        private string[] _cruiseLengths;
        private Spinner _spinnerCruiseLength;
        private string[] _cruiseDepartureMonths;
        private Spinner _spinnerCruiseDepartureMonth;
        private string[] _cruiseDay;
        private Spinner _spinnerCruiseDay;
        private string[] _cruiseLine;
        private Spinner _spinnerCruiseLine;
        private string[] _cruiseShip;
        private Spinner _spinnerCruiseShip;
        private string[] _cruiseDeparturePort;
        private Spinner _spinnerCruiseDeparturePort;
        /// <summary>
        /// Kept as a field so the day spinner can be reselected when FormCruiseDay changes, and
        /// replaced when CruiseDayList changes.
        /// </summary>
        private StringArrayAdapter _dayArrayAdapter;
        private ImageView _imageHistoryView;

        #endregion

        #region view model

        public FormCruiseViewModel ViewModel
        {
            // Null when the base view model is not a FormCruiseViewModel; OnPause and OnResume
            // check for that before touching the event.
            get { return base.ViewModel as FormCruiseViewModel; }
        }

        #endregion

        #region Lifecycle
        
        public override void OnPause()
        {
            base.OnPause();
            if (ViewModel != null)
            {
                // Removes the subscription added in OnResume, so a paused fragment no longer
                // rebuilds its spinners when form parameters change.
                ViewModel.OnFormParamsUpdated -= ViewModelOnFormParamsUpdated;
            }
        }
        #endregion

        protected override void RestoreQueryAction()
        {
            // After the base restore, the spinners are rebuilt so that their selections match the
            // view model's form values.
            base.RestoreQueryAction();
            UpdateSpinners();
        }

        /// <summary>
        /// base.OnResume runs before the await, as Android requires. The cruise settings are
        /// awaited before UpdateSpinners because the spinners are built from the store's lists.
        /// Those lists need to be loaded before the adapters are made.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            if (ViewModel != null)
            {
                // Subscribed before the await, so a pause while the settings load removes it.
                ViewModel.OnFormParamsUpdated += ViewModelOnFormParamsUpdated;
            }
            await CruiseStartSettingsStore.Instance.GetSetingsAsync();
            UpdateSpinners();
        }

        #region init data

        protected override void InflateLayouts()
        {
            base.InflateLayouts();
            // Inflating with a null root drops the layout root's own layout parameters, so
            // MatchParent parameters are supplied explicitly when the view is added below.
            var view = Activity.LayoutInflater.Inflate(Resource.Layout.page_form_cruise_fields, null);
            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            LFormContainer.AddView(view, layoutParams);
        }

        protected override void InitControls()
        {
            // The base call runs first because the lookups below read InflatedView.
            base.InitControls();

            // The controls are looked up once and cached in fields for the spinner builders and
            // the event wiring.
            _spinnerCruiseDestination = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_destination);
            _spinnerCruiseLength = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_length);
            _spinnerCruiseDepartureMonth = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_departure_month);
            _spinnerCruiseDay = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_day);

            _spinnerCruiseLine = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_line);
            _spinnerCruiseShip = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_ship);
            _spinnerCruiseDeparturePort = InflatedView.FindViewById<Spinner>(Resource.Id.spinner_form_cruise_departure_port);
            _imageHistoryView = InflatedView.FindViewById<ImageView>(Resource.Id.imgQueryHistory);

            // With no view model, the ?. operator passes null as each label text.
            SetViewPropertyText(Resource.Id.text_form_cruise_destination, ViewModel?.TextCruiseDestination);
            SetViewPropertyText(Resource.Id.text_form_cruise_length, ViewModel?.TextCruiseLength);
            SetViewPropertyText(Resource.Id.text_form_cruise_departure_month, ViewModel?.TextCruiseDepartureMonth);
            SetViewPropertyText(Resource.Id.text_form_cruise_day, ViewModel?.TextCruiseDay);

            SetViewPropertyText(Resource.Id.text_form_cruise_line, ViewModel?.TextCruiseLine);
            SetViewPropertyText(Resource.Id.text_form_cruise_ship, ViewModel?.TextCruiseShip);
            SetViewPropertyText(Resource.Id.text_form_cruise_departure_port, ViewModel?.TextCruiseDeparturePort);
            SetViewPropertyText(Resource.Id.check_form_cruise_any_over_55, ViewModel?.TextAnyoneOver55);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();
            // Gives the base fragment the cruise history drawable.
            SetImgWhereResource(Resource.Drawable.history_cruise_icon);
        }

        #endregion

        #region hendlers

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Property names are compared as literal strings, so renaming these view model
            // properties would silently stop the spinner updates.
            base.ViewModelOnPropertyChanged(sender, args);

            if (args.PropertyName.Equals("FormCruiseDay"))
            {
                // Moves the day spinner to the new day, using the adapter built from the latest
                // day list.
                int id = _dayArrayAdapter.GetPosition(ViewModel.FormCruiseDay);
                _spinnerCruiseDay.SetSelection(id);
            }

            // A new day list replaces both the array and the adapter, so the day handler's
            // position index reads from the same list the spinner shows.
            if (args.PropertyName.Equals("CruiseDayList"))
            {
                _cruiseDay = ViewModel.CruiseDayList.ToArray();
                _dayArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseDay);
                _dayArrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
                _spinnerCruiseDay.Adapter = _dayArrayAdapter;

                // The previous day is restored only if it still exists in the new list. For
                // example, with the list "1".."30" and day "15", position 14 is selected; with day
                // "31", GetPosition returns -1 and no selection is made.
                int id = _dayArrayAdapter.GetPosition(ViewModel.FormCruiseDay);
                if (id >= 0)
                    _spinnerCruiseDay.SetSelection(id);
            }
        }

        protected override void SetEventHandlers()
        {
            // Every handler attached here is detached with the same method group in
            // UnsetEventHandlers, which keeps the two methods in step.
            base.SetEventHandlers();
            SetClickEventHandler(Resource.Id.fragment_form_cruise_container, OnClickCruiseContainer);

            _spinnerCruiseDestination.SetItemSelectedEventHandler(SpinnerCruiseDestinationOnItemSelected);
            _spinnerCruiseLength.SetItemSelectedEventHandler(SpinnerCruiseLengthOnItemSelected);
            _spinnerCruiseDepartureMonth.SetItemSelectedEventHandler(SpinnerCruiseDepartureMonthOnItemSelected);
            _spinnerCruiseDay.SetItemSelectedEventHandler(SpinnerCruiseDayOnItemSelected);

            _spinnerCruiseLine.SetItemSelectedEventHandler(SpinnerCruiseLineOnItemSelected);
            _spinnerCruiseShip.SetItemSelectedEventHandler(SpinnerCruiseCruiseShipOnItemSelected);
            _spinnerCruiseDeparturePort.SetItemSelectedEventHandler(SpinnerDeparturePortOnItemSelected);
            SetCheckBoxCheckedEventHandler(Resource.Id.check_form_cruise_any_over_55, OnCheckedChange);
            _imageHistoryView.Click += _imageHistoryView_Click;
        }

        private void _imageHistoryView_Click(object sender, EventArgs e)
        {
            // Tapping the history icon opens the query history through the view model.
            ViewModel.OpenHistory();
        }

        protected override void UnsetEventHandlers()
        {
            // Mirrors SetEventHandlers item for item; a handler added there but not removed here
            // would stay attached.
            base.UnsetEventHandlers();
            UnsetClickEventHandler(Resource.Id.fragment_form_cruise_container, OnClickCruiseContainer);

            _spinnerCruiseDestination.UnsetItemSelectedEventHandler(SpinnerCruiseDestinationOnItemSelected);
            _spinnerCruiseLength.UnsetItemSelectedEventHandler(SpinnerCruiseLengthOnItemSelected);
            _spinnerCruiseDepartureMonth.UnsetItemSelectedEventHandler(SpinnerCruiseDepartureMonthOnItemSelected);
            _spinnerCruiseDay.UnsetItemSelectedEventHandler(SpinnerCruiseDayOnItemSelected);

            _spinnerCruiseLine.UnsetItemSelectedEventHandler(SpinnerCruiseLineOnItemSelected);
            _spinnerCruiseShip.UnsetItemSelectedEventHandler(SpinnerCruiseCruiseShipOnItemSelected);
            _spinnerCruiseDeparturePort.UnsetItemSelectedEventHandler(SpinnerDeparturePortOnItemSelected);
            UnsetCheckBoxCheckedEventHandler(Resource.Id.check_form_cruise_any_over_55, OnCheckedChange);
            _imageHistoryView.Click -= _imageHistoryView_Click;
        }

        #endregion

        #region private

        /// <summary>
        /// Each array is assigned before its setter runs, because the setter builds its adapter
        /// from that field. Only titles are kept, and the selection handlers store those titles in
        /// the view model.
        /// </summary>
        private void UpdateSpinners()
        {
            _cruiseDestinations = CruiseStartSettingsStore.Instance.CruiseDestinationList
                .Select(t => t.Title)
                .ToArray();
            SetSpinnerCruiseDestination();

            _cruiseLengths = CruiseStartSettingsStore.Instance.CruiseLengthList
                .Select(c => c.Title)
                .ToArray();
            SetSpinnetCruiseLengths();

            _cruiseDepartureMonths = CruiseStartSettingsStore.Instance.CruiseDepartureMonthList
                .Select(c => c.Title)
                .ToArray();
            SetSpinnetCruiseDepartureMonths();

            // Days come from the view model, not the settings store, and this line dereferences
            // ViewModel without a null check.
            _cruiseDay = ViewModel.CruiseDayList.ToArray();
            SetSpinnerCruiseDay();

            _cruiseLine = CruiseStartSettingsStore.Instance.CruiseLineList
                .Select(c => c.Title)
                .ToArray();
            SetSpinnetCruiseLine();

            _cruiseShip = CruiseStartSettingsStore.Instance.CruiseShipList
                .Select(c => c.Title)
                .ToArray();
            SetSpinnetCruiseShip();

            _cruiseDeparturePort = CruiseStartSettingsStore.Instance.CruiseDeparturePortList
                .Select(c => c.Title)
                .ToArray();
            SetSpinnetDeparturePort();

            // Falls back to unchecked when there is no view model. If this changes the box's
            // state, the checked handler fires and writes the same value back.
            InflatedView.FindViewById<CheckBox>(Resource.Id.check_form_cruise_any_over_55).Checked =
                ViewModel?.FormAnyoneOver55 ?? false;
        }

        private void SetSpinnerCruiseDestination()
        {
            // The adapter wraps the destination titles. The selection is the index of the view
            // model's value, for example titles "A", "B", "C" with value "B" give position 1.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseDestinations);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);

            _spinnerCruiseDestination.Adapter = arrayAdapter;
            int position = arrayAdapter.GetPosition(ViewModel.FormCruiseDestination);
            _spinnerCruiseDestination.SetSelection(position);
        }

        private void SetSpinnetCruiseLengths()
        {
            // Same build-then-select pattern as the destination spinner, keyed on
            // FormCruiseLength.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseLengths);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseLength.Adapter = arrayAdapter;
            int id = arrayAdapter.GetPosition(ViewModel.FormCruiseLength);
            _spinnerCruiseLength.SetSelection(id);
        }

        private void SetSpinnetCruiseDepartureMonths()
        {
            // Same pattern, keyed on FormCruiseDepartureMonth. Restoring the current month here
            // does not trigger ChangeCruiseData, because the month handler ignores unchanged
            // values.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseDepartureMonths);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseDepartureMonth.Adapter = arrayAdapter;
            int id = arrayAdapter.GetPosition(ViewModel.FormCruiseDepartureMonth);
            _spinnerCruiseDepartureMonth.SetSelection(id);
        }

        private void SetSpinnerCruiseDay()
        {
            // Unlike the other adapters, this one is stored in a field so that the property-change
            // handler can look up day positions later.
            _dayArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseDay);
            _dayArrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseDay.Adapter = _dayArrayAdapter;

            int id = _dayArrayAdapter.GetPosition(ViewModel.FormCruiseDay);
            _spinnerCruiseDay.SetSelection(id);
        }

        private void SetSpinnetCruiseLine()
        {
            // Same pattern for cruise lines, keyed on FormCruiseLine.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseLine);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseLine.Adapter = arrayAdapter;
            int id = arrayAdapter.GetPosition(ViewModel.FormCruiseLine);
            _spinnerCruiseLine.SetSelection(id);
        }

        private void SetSpinnetCruiseShip()
        {
            // Same pattern for ships, keyed on FormCruiseShip.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseShip);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseShip.Adapter = arrayAdapter;
            int id = arrayAdapter.GetPosition(ViewModel.FormCruiseShip);
            _spinnerCruiseShip.SetSelection(id);
        }

        private void SetSpinnetDeparturePort()
        {
            // Same pattern for departure ports, keyed on FormCruiseDeparturePort.
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.view_spinner_item, _cruiseDeparturePort);
            arrayAdapter.SetDropDownViewResource(Resource.Layout.view_spinner_dropdown_item);
            _spinnerCruiseDeparturePort.Adapter = arrayAdapter;
            int id = arrayAdapter.GetPosition(ViewModel.FormCruiseDeparturePort);
            _spinnerCruiseDeparturePort.SetSelection(id);
        }

        #endregion

        #region private event handlers

        private void ViewModelOnFormParamsUpdated(object source, FormParamsUpdatedEventArgs e)
        {
            // Spinner adapters and selections must be changed on the UI thread, so the rebuild is
            // posted there whichever thread raised the event.
            Activity.RunOnUiThread(UpdateSpinners);
        }

        #region event handlers

        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
        {
            // Copies the checkbox state straight into the view model. This also runs when
            // UpdateSpinners sets the box programmatically and changes its state.
            ViewModel.FormAnyoneOver55 = checkedChangeEventArgs.IsChecked;
        }

        /// <summary>
        /// Counts taps on the form container for the hidden build-type switch; it is only reset
        /// when the switch fires.
        /// </summary>
        private int _cruiseContainerClickCount;

        private void OnClickCruiseContainer(object sender, EventArgs eventArgs)
        {
            _cruiseContainerClickCount++;
            // Only the tenth tap acts. Taps one to nine just count, the tenth toggles the mode,
            // and the reset below starts the count again, so every tenth tap toggles.
            if (_cruiseContainerClickCount != 10) return;

            DeveloperHelper.ChangeProductionMode();
            if (Activity is MainActivity mainActivity)
            {
                // When the host is MainActivity, its location timer is restarted after the mode
                // switch.
                mainActivity.RestartLocationTimer();
            }

            // DeveloperOptions.PRODUCTION is read after ChangeProductionMode, so the toast names
            // the mode just switched to.
            Toast.MakeText(Activity, "Build type was switched to " + (DeveloperOptions.PRODUCTION ? "Production" : "Debug"), ToastLength.Short).Show();

            _cruiseContainerClickCount = 0;
        }

        private void SpinnerCruiseDestinationOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            // The position indexes the same array the spinner's adapter was built from, giving the
            // title shown at that position.
            var position = itemSelectedEventArgs.Position;
            ViewModel.FormCruiseDestination = _cruiseDestinations[position];
        }

        private void SpinnerCruiseLengthOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            // Stores the chosen length title in the view model.
            ViewModel.FormCruiseLength = _cruiseLengths[id];
        }

        private void SpinnerCruiseDepartureMonthOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            var newValue = _cruiseDepartureMonths[id];
            // A reselection of the current month, such as the one UpdateSpinners makes, returns
            // here and does not call ChangeCruiseData again.
            if (ViewModel.FormCruiseDepartureMonth.Equals(newValue)) return;

            // The month is stored before ChangeCruiseData runs, so that call sees the new month.
            ViewModel.FormCruiseDepartureMonth = _cruiseDepartureMonths[id];
            ViewModel.ChangeCruiseData();
        }

        private void SpinnerCruiseDayOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            // _cruiseDay is the array replaced on each CruiseDayList change, so the position
            // matches the adapter currently shown.
            ViewModel.FormCruiseDay = _cruiseDay[id];
        }

        private void SpinnerCruiseLineOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            // Stores the chosen cruise line title in the view model.
            ViewModel.FormCruiseLine = _cruiseLine[id];
        }

        private void SpinnerCruiseCruiseShipOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            // Stores the chosen ship title in the view model.
            ViewModel.FormCruiseShip = _cruiseShip[id];
        }

        private void SpinnerDeparturePortOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var id = itemSelectedEventArgs.Position;
            // Stores the chosen departure port title in the view model.
            ViewModel.FormCruiseDeparturePort = _cruiseDeparturePort[id];
        }
        #endregion
        #endregion

    }
}
