/*
 * Builds a search form with four spinners (pick-up time, drop-off time, car type, driver age),
 * checkboxes, date and time labels, and a history button, all tied to a FormCarViewModel. The base
 * fragment's hooks are overridden to add the form layout, find the views, set label texts, fill
 * the spinners from CarStartSettingsStore lists, bind labels and checkboxes, and attach event
 * handlers. The title arrays _times, _carTypes and _driverAges are each both a spinner's adapter
 * data and the lookup its selection handler indexes, so each array and its adapter are rebuilt
 * together. While resumed, the view model's OnFormParamsUpdated event triggers a full rebuild of
 * all four spinners on the UI thread.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Fenrolix.Droid.Adapters;
using Fenrolix.Models;
using Fenrolix.Services.DataStore.StartSettingsStore;
using Fenrolix.ViewModels.Form;
using System;
using System.Linq;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.ViewModels.Start;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, true)]
    public class FormCarFragment : FormCarLocationFragment
    {
        /// <summary>
        /// Titles from the store's lists; index i is the item shown at spinner position i, and the
        /// selection handlers read them back by position.
        /// </summary>
        private string[] _carTypes;
        private string[] _driverAges;

        private Spinner _spinnerCarType;
        private Spinner _spinnerDriverAge;
        private Spinner _spinnerDropOffTime;
        private Spinner _spinnerPickUpTime;

        private ImageView _imageHistorryButton;

        /// <summary>
        /// One array backs both time spinners, so the same position gives the same title in either.
        /// </summary>
        string[] _times;

        /// <summary>
        /// Detaches the handlers added in SetEventHandlers and OnResume; each -= removes one
        /// subscription.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            _spinnerPickUpTime.ItemSelected -= SpinnerPickUpTimeOnItemSelected;
            _spinnerDropOffTime.ItemSelected -= SpinnerDropOffTimeOnItemSelected;
            _spinnerCarType.ItemSelected -= SpinnerCarTypeOnItemSelected;
            _spinnerDriverAge.ItemSelected -= SpinnerDriverAgeOnItemSelected;
            _imageHistorryButton.Click -= _imageHistorryButton_Click;

            if (ViewModel != null)
            {
                ViewModel.OnFormParamsUpdated -= ViewModelOnFormParamsUpdated;
            }

        }
        

        public override async void OnResume()
        {
            // base.OnResume runs before the await, as Android requires, and the lists it reads
            // come from the store HomeViewModel loaded before opening the form. OnResume is async
            // void, so Android does not wait for the refresh awaited below, and an exception thrown
            // there never reaches the lifecycle caller.
            base.OnResume();
            if (ViewModel != null)
            {
                // The update handler is attached only while the fragment is resumed, before the
                // await so that a pause during it detaches it. This means list refreshes never
                // touch a paused fragment's views.
                ViewModel.OnFormParamsUpdated += ViewModelOnFormParamsUpdated;
            }
            // Any value this call returns is not used here; the spinners read the store's list
            // properties instead.
            await CarStartSettingsStore.Instance.GetSetingsAsync();
        }

        protected override void InflateLayouts()
        {
            base.InflateLayouts();
            var innerView = Activity.LayoutInflater.Inflate(Resource.Layout.f_form, null);
            var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            LFormContainer.AddView(innerView, lp);
        }

        protected override void InitControls()
        {
            base.InitControls();
            // With no inflated view all control fields stay null, which is why the Unset helpers
            // check each field for null.
            if(InflatedView == null)
                return;

            _spinnerPickUpTime = InflatedView.FindViewById<Spinner>(Resource.Id.sp_pick_up_time);
            _spinnerDropOffTime = InflatedView.FindViewById<Spinner>(Resource.Id.sp_drop_off_time);
            _spinnerCarType = InflatedView.FindViewById<Spinner>(Resource.Id.sp_car_type);
            _spinnerDriverAge = InflatedView.FindViewById<Spinner>(Resource.Id.sp_driver_age);

            _imageHistorryButton = InflatedView.FindViewById<ImageView>(Resource.Id.im_history_button);
        }

        protected override void InitControlProperties()
        {
            base.InitControlProperties();
            SetImgWhereResource(Resource.Mipmap.icon_round_car_where);
        }

        protected override void InitControlPropertiesFromViewModel()
        {
            base.InitControlPropertiesFromViewModel();

            // These texts are set once from the view model and are not bindings, so later changes
            // to these properties do not reach the views.
            SetViewProperty(Resource.Id.tv_car_type, "Text", ViewModel.TextCarType);

            SetViewProperty(Resource.Id.tv_navigation_system, "Text", ViewModel.TextNavigationSystem);

            SetViewProperty(Resource.Id.tv_driver_age, "Text", ViewModel.TextDriversAge);
            SetViewProperty(Resource.Id.tv_special_equipment, "Text", ViewModel.TextSpecialEquipment);
            SetViewProperty(Resource.Id.cb_infant_seat, "Text", ViewModel.TextInfantSeat);
            SetViewProperty(Resource.Id.cb_child_seat, "Text", ViewModel.TextChildSeat);
            SetViewProperty(Resource.Id.cb_ski_rack, "Text", ViewModel.TextSkiRack);
            SetViewProperty(Resource.Id.cb_snow_chains, "Text", ViewModel.TextSnowChains);

            // Each array must be assigned before its SetSpinner call, since the adapter and the
            // handlers use whatever array the field holds at that moment.
            _times = CarStartSettingsStore.Instance.TimeList
                .Select(t => t.Title)
                .ToArray();

            SetSpinnerPickUpTime();
            SetSpinnerDropOffTime();

            _carTypes = CarStartSettingsStore.Instance.CarTypeList
                .Select(c => c.Title)
                .ToArray();

            SetSpinnetCarType();

            _driverAges =
                CarStartSettingsStore.Instance.DriversAgesList.Select(c => c.Title).ToArray();

            SetSpinnetDriverAge();
        }

        protected override void InitBindings()
        {
            base.InitBindings(); 
            if (InflatedView == null)
                return;
            // Date and time labels are OneWay, view model to view only; the checkboxes name no
            // mode, so the framework's default mode for Checked applies.
            var set = this.CreateBindingSet<FormCarFragment, FormCarViewModel>();

            set.Bind(InflatedView.FindViewById<TextView>(Resource.Id.tv_pick_up_date)).For("Text").To("TextPickUpDate").OneWay();
            set.Bind(InflatedView.FindViewById<TextView>(Resource.Id.tv_drop_off_date)).For("Text").To("TextDropOffDate").OneWay();

            set.Bind(InflatedView.FindViewById<TextView>(Resource.Id.tv_pick_up_time)).For("Text").To("TextPickUpTime").OneWay();
           set.Bind(InflatedView.FindViewById<TextView>(Resource.Id.tv_drop_off_time)).For("Text").To("TextDropOffTime").OneWay();


            set.Bind(InflatedView.FindViewById<CheckBox>(Resource.Id.cb_infant_seat)).For("Checked").To("FormInfantSeat");
            set.Bind(InflatedView.FindViewById<CheckBox>(Resource.Id.cb_child_seat)).For("Checked").To("FormChildSeat");
            set.Bind(InflatedView.FindViewById<CheckBox>(Resource.Id.cb_ski_rack)).For("Checked").To("FormSkiRack");
            set.Bind(InflatedView.FindViewById<CheckBox>(Resource.Id.cb_snow_chains)).For("Checked").To("FormSnowChains");
            set.Bind(InflatedView.FindViewById<CheckBox>(Resource.Id.c_navigation_system)).For("Checked").To("FormNavigationSystem");

            // Apply activates the bindings declared above.
            set.Apply();
        }

        protected override void SetEventHandlers()
        {
            base.SetEventHandlers();

            _spinnerPickUpTime.ItemSelected += SpinnerPickUpTimeOnItemSelected;
            _spinnerDropOffTime.ItemSelected += SpinnerDropOffTimeOnItemSelected;
            _spinnerCarType.ItemSelected += SpinnerCarTypeOnItemSelected;
            _spinnerDriverAge.ItemSelected += SpinnerDriverAgeOnItemSelected;


            _imageHistorryButton.Click += _imageHistorryButton_Click;
        }

        /// <summary>
        /// Asks the view model to open history, then writes a marker line to the console.
        /// </summary>
        private void _imageHistorryButton_Click(object sender, EventArgs e)
        {
            ViewModel.OpenHistory();
            System.Console.WriteLine("history+++++++++++++++++++");
        }

        /// <summary>
        /// Each helper returns when its view field is null, as it is when InitControls returned
        /// early.
        /// </summary>
        protected override void UnsetEventHandlers()
        {
            base.UnsetEventHandlers();

            UnsetPickupTimeEvents();
            UnsetDropOffTimeEvents();
            UnsetCarTypeEvents();
            UnsetDriverAgeEvents();

            UnsetImageHistoryButtonEvents();
        }

        protected override void CheckNeedHideSoftKeyboard(MotionEvent ev)
        {
            base.CheckNeedHideSoftKeyboard(ev);
            bool hideFlag = !ev.Action.Equals(MotionEventActions.Up);
            if (!hideFlag)
            {
                hideFlag = Helpers.ViewHelper.CheckIfViewIsTouched(EditPickUp, ev);
            }
            if (!hideFlag)
            {
                hideFlag = Helpers.ViewHelper.CheckIfViewIsTouched(EditDropOff, ev);
            }
            if (!hideFlag)
            {
                HideSoftKeyboard();
            }
        }

        private void SetSpinnerPickUpTime()
        {
            // The adapter wraps the current _times array, so SpinnerPickUpTimeOnItemSelected
            // indexing _times matches what is displayed.
            var tArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.support_simple_spinner_dropdown_custom_item, _times);
            tArrayAdapter.SetDropDownViewResource(Resource.Layout.spinner_custom_dropdown_item);
            _spinnerPickUpTime.Adapter = tArrayAdapter;

            // Selects the item whose title equals the view model's stored value. For example, if
            // FormPickUpTime equals the third title, position 2 is selected.
            int spinnerPosition = tArrayAdapter.GetPosition(ViewModel.FormPickUpTime);

            _spinnerPickUpTime.SetSelection(spinnerPosition);
            // Removing before adding keeps repeated calls from stacking this handler, as on each
            // OnFormParamsUpdated rebuild.
            _spinnerPickUpTime.ItemSelected -= SpinnerPickUpTimeOnItemSelected;
            _spinnerPickUpTime.ItemSelected += SpinnerPickUpTimeOnItemSelected;
        }

        private void SetSpinnerDropOffTime()
        {
            var tArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.support_simple_spinner_dropdown_custom_item, _times);
            tArrayAdapter.SetDropDownViewResource(Resource.Layout.spinner_custom_dropdown_item);
            _spinnerDropOffTime.Adapter = tArrayAdapter;

            // Restores the drop-off selection from FormDropOffTime in the same way as the pick-up
            // spinner.
            int spinnerPosition = tArrayAdapter.GetPosition(ViewModel.FormDropOffTime);
            _spinnerDropOffTime.SetSelection(spinnerPosition);
            _spinnerDropOffTime.ItemSelected -= SpinnerDropOffTimeOnItemSelected;
            _spinnerDropOffTime.ItemSelected += SpinnerDropOffTimeOnItemSelected;

        }

        private void SetSpinnetCarType()
        {
            var tArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.support_simple_spinner_dropdown_custom_item, _carTypes);
            tArrayAdapter.SetDropDownViewResource(Resource.Layout.spinner_custom_dropdown_item);
            _spinnerCarType.Adapter = tArrayAdapter;

            // The car type spinner is matched against the string in FormCarTypeModels.
            int spinnerPosition = tArrayAdapter.GetPosition(ViewModel.FormCarTypeModels);
            _spinnerCarType.SetSelection(spinnerPosition);
            _spinnerCarType.ItemSelected -= SpinnerCarTypeOnItemSelected;
            _spinnerCarType.ItemSelected += SpinnerCarTypeOnItemSelected;
        }
       
        private void SetSpinnetDriverAge()
        {
            var tArrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.support_simple_spinner_dropdown_custom_item, _driverAges);
            tArrayAdapter.SetDropDownViewResource(Resource.Layout.spinner_custom_dropdown_item);
            _spinnerDriverAge.Adapter = tArrayAdapter;

            // The driver age spinner's initial position comes from FormDriversAge.
            int spinnerPosition = tArrayAdapter.GetPosition(ViewModel.FormDriversAge);
            _spinnerDriverAge.SetSelection(spinnerPosition);
            _spinnerDriverAge.ItemSelected -= SpinnerDriverAgeOnItemSelected;
            _spinnerDriverAge.ItemSelected += SpinnerDriverAgeOnItemSelected;
        }

        /// <summary>
        /// A null field means InitControls never found the spinner, so there is nothing to detach.
        /// </summary>
        private void UnsetPickupTimeEvents()
        {
            if (_spinnerPickUpTime == null)
                return;

            _spinnerPickUpTime.ItemSelected -= SpinnerPickUpTimeOnItemSelected;
        }

        private void UnsetDropOffTimeEvents()
        {
            if (_spinnerDropOffTime == null)
                return;

            _spinnerDropOffTime.ItemSelected -= SpinnerDropOffTimeOnItemSelected;
        }

        private void UnsetCarTypeEvents()
        {
            if (_spinnerCarType == null)
                return;

            _spinnerCarType.ItemSelected -= SpinnerCarTypeOnItemSelected;
        }

        private void UnsetDriverAgeEvents()
        {
            if (_spinnerDriverAge == null)
                return;

            _spinnerDriverAge.ItemSelected -= SpinnerDriverAgeOnItemSelected;
        }

        private void UnsetImageHistoryButtonEvents()
        {
            if (_imageHistorryButton == null)
                return;

            _imageHistorryButton.Click -= _imageHistorryButton_Click;
        }

        /// <summary>
        /// The event arguments are not read; the handler re-reads every list from the store. The
        /// work is posted with RunOnUiThread because Android views and adapters may only be changed
        /// on the UI thread.
        /// </summary>
        private void ViewModelOnFormParamsUpdated(object source, EventArguments.FormParamsUpdatedEventArgs formParamsUpdatedEventArgs)
        {
            Activity.RunOnUiThread(() =>
            {
                // Each field is replaced before its adapter is rebuilt, so a selection event
                // raised after the rebuild indexes the new titles, not stale ones.
                _times = CarStartSettingsStore.Instance.TimeList
                    .Select(t => t.Title)
                    .ToArray();

                SetSpinnerPickUpTime();
                SetSpinnerDropOffTime();

                _carTypes = CarStartSettingsStore.Instance.CarTypeList
                    .Select(c => c.Title)
                    .ToArray();

                SetSpinnetCarType();

                _driverAges =
                    CarStartSettingsStore.Instance.DriversAgesList
                        .Select(c => c.Title)
                        .ToArray();

                SetSpinnetDriverAge();
            });
        }

        /// <summary>
        /// Position indexes _times, the same array the adapter was built from. Example: picking
        /// position 1 stores _times[1] in FormPickUpTime.
        /// </summary>
        private void SpinnerPickUpTimeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var pos = itemSelectedEventArgs.Position;
            ViewModel.FormPickUpTime = _times[pos];
        }

        private void SpinnerDropOffTimeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var pos = itemSelectedEventArgs.Position;
            // The drop-off spinner shares _times, so its positions map to the same titles as
            // pick-up.
            ViewModel.FormDropOffTime = _times[pos];
        }

        private void SpinnerCarTypeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var pos = itemSelectedEventArgs.Position;
            // Stores the selected car type title into FormCarTypeModels, the same property
            // SetSpinnetCarType matches against.
            ViewModel.FormCarTypeModels = _carTypes[pos];
        }

        private void SpinnerDriverAgeOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs itemSelectedEventArgs)
        {
            var pos = itemSelectedEventArgs.Position;
            // Writes the chosen driver age title back, which SetSpinnetDriverAge later uses to
            // restore the selection.
            ViewModel.FormDriversAge = _driverAges[pos];
        }
    }
}
