/*
 * Settings screen. It loads values from Settings and the view model into two switches and four
 * spinners, and writes each change back as the user makes it. Controls are looked up and filled
 * once in OnCreateView through InitControls, after the base has inflated the layout. Their
 * listeners are attached in OnResume and detached in OnPause. Changing the check interval restarts
 * the persistent service through MainActivity, and toggling location starts or stops its location
 * timer. The spinners show display strings and map a selection back to its key by comparing
 * values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Fenrolix.Droid.Adapters;
using Fenrolix.Droid.Helpers;
using Fenrolix.Helpers;
using Fenrolix.ViewModels.Settings;
using Fenrolix.ViewModels.Start;
using Java.Lang;
using Android.Content.Res;
using Android.Graphics;
using Android.Support.V4.App;
using static Android.Widget.CompoundButton;
using static Android.Widget.AdapterView;

namespace Fenrolix.Droid.Fragments
{
    [MvxFragmentPresentation(typeof(StartViewModel), Resource.Id.content_frame, isParentFragment: true)]
    public class SettingsFragment : BaseFragment<SettingsViewModel>
    {
        private ImageButton _btnBack;
        private Switch _switchPersistentAlwaysShowNotification;
        private Spinner _spinnerCheckInterval;
        private Spinner _spinnerCurrency;
        private Switch _switchAllowLocation;
        private Spinner _spinnerCurrentCountry;
        private Spinner _spinnerHomeCountry;
        private TextView _tvFooter;
        private TextView _textViewCurrency;

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_settings; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = base.OnCreateView(inflater, container, savedInstanceState);
            InitSlidingMenu();
            InitControls();
            return view;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            OrientationChanged(newConfig.Orientation);
            base.OnConfigurationChanged(newConfig);
        }

        public override void OnResume()
        {
            base.OnResume();
            SetEvents();
        }

        public override void OnPause()
        {
            base.OnPause();
            UnsetEvents();
        }

        /// <summary>
        /// Only the back button and the notification switch are null-checked here. The other
        /// controls come from InitControls and are used without a check.
        /// </summary>
        private void UnsetEvents()
        {
            if (_btnBack != null)
                _btnBack.Click -= BtnBackOnClick;
            if (_switchPersistentAlwaysShowNotification != null)
                _switchPersistentAlwaysShowNotification.CheckedChange -= SwitchPersistentAlwaysShowNotificationOnCheckedChange;
            _switchAllowLocation.CheckedChange -= SwitchAllowLocationOnCheckedChange;
            _spinnerCheckInterval.ItemSelected -= OnItemSelectedSpinnerCheckInterval;
            _spinnerCurrency.ItemSelected -= OnItemSelectedSpinnerCurrency;
            _spinnerCurrentCountry.ItemSelected -= OnItemSelectedSpinnerCurrentCountry;
            _spinnerHomeCountry.ItemSelected -= OnItemSelectedSpinnerHomeCountry;
        }

        /// <summary>
        /// Adds the same handlers that UnsetEvents removes, one for one.
        /// </summary>
        private void SetEvents()
        {
            if (_btnBack != null)
                _btnBack.Click += BtnBackOnClick;
            if (_switchPersistentAlwaysShowNotification != null)
                _switchPersistentAlwaysShowNotification.CheckedChange += SwitchPersistentAlwaysShowNotificationOnCheckedChange;
            _switchAllowLocation.CheckedChange += SwitchAllowLocationOnCheckedChange;
            _spinnerCheckInterval.ItemSelected += OnItemSelectedSpinnerCheckInterval;
            _spinnerCurrency.ItemSelected += OnItemSelectedSpinnerCurrency;
            _spinnerCurrentCountry.ItemSelected += OnItemSelectedSpinnerCurrentCountry;
            _spinnerHomeCountry.ItemSelected += OnItemSelectedSpinnerHomeCountry;
        }

        /// <summary>
        /// Stores the new value first, then reads it back to pick restart or stop. The timer is
        /// touched only when the host activity is a MainActivity.
        /// </summary>
        private void SwitchAllowLocationOnCheckedChange(object sender, CheckedChangeEventArgs checkedChangeEventArgs)
        {
            Settings.AllowLocation = checkedChangeEventArgs.IsChecked;
            if (Activity is MainActivity mainActivity)
            {
                if (Settings.AllowLocation)
                {
                    mainActivity.RestartLocationTimer();
                }
                else
                {
                    mainActivity.StopLocationTimer();
                }
            }
        }

        /// <summary>
        /// Static because it only writes Settings.
        /// </summary>
        private static void SwitchPersistentAlwaysShowNotificationOnCheckedChange(object sender, CheckedChangeEventArgs checkedChangeEventArgs)
        {
            Settings.PersistentNotificationsAlwaysShown = checkedChangeEventArgs.IsChecked;
        }

        private void BtnBackOnClick(object sender, System.EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Must run after base.OnCreateView, because every lookup searches InflatedView. The
        /// spinners are filled and preselected here, while listeners are only added later in
        /// SetEvents.
        /// </summary>
        private void InitControls()
        {
            _btnBack = InflatedView.FindViewById<ImageButton>(Resource.Id.btn_back);
            _switchPersistentAlwaysShowNotification = InflatedView.FindViewById<Switch>(Resource.Id.sw_set_persistent_always_show_notificationTest);
            _switchPersistentAlwaysShowNotification.Checked = Settings.PersistentNotificationsAlwaysShown;
            _switchAllowLocation = InflatedView.FindViewById<Switch>(Resource.Id.sw_allow_location);
            _switchAllowLocation.Checked = Settings.AllowLocation;
            _spinnerCheckInterval = InflatedView.FindViewById<Spinner>(Resource.Id.sp_check_interval);
            _spinnerCurrency = InflatedView.FindViewById<Spinner>(Resource.Id.sp_currency);
            _spinnerCurrentCountry = InflatedView.FindViewById<Spinner>(Resource.Id.sp_current_country);
            _spinnerHomeCountry = InflatedView.FindViewById<Spinner>(Resource.Id.sp_home_country);
            SetSpinnerCheckInterval();
            SetSpinnerCurrentCountry();
            SetSpinnerHomeCountry();
            SetSpinnerCurrency();

            // SetViewProperty assigns Text by reflection and skips any id that is not in the
            // layout.
            SetViewProperty(Resource.Id.txt_check_interval, "Text", ViewModel.CheckIntervalText);
            SetViewProperty(Resource.Id.txt_set_persistent_always_show_notification, "Text", ViewModel.AlwaysShowNotificationText);
            SetViewProperty(Resource.Id.txt_currency, "Text", ViewModel.PreferredCurrencyText);
            SetViewProperty(Resource.Id.txt_allow_location, "Text", ViewModel.AllowLocationText);
            SetViewProperty(Resource.Id.txt_current_country, "Text", ViewModel.CurrentLocationText);
            SetViewProperty(Resource.Id.txt_home_country, "Text", ViewModel.HomeCountryText);

            _tvFooter = InflatedView.FindViewById<TextView>(Resource.Id.tv_footer);
            _tvFooter.Text = ViewModel.NotGuaranteeText;

            // Replaces the plain text that txt_currency was given above with a copy whose last
            // character is red. For example, "Currency*" becomes "Currency" followed by a red "*".
            // The text needs at least one character, or Substring throws. Any markup characters in
            // it are parsed as HTML.
            _textViewCurrency = InflatedView.FindViewById<TextView>(Resource.Id.txt_currency);
            var text = ViewModel.PreferredCurrencyText;
            string colored = text.Substring(text.Length - 1);
            string formatted = text.Substring(0, text.Length - 1) + "<font color='red'>" + colored + "</font>";
            Android.Text.ISpanned result;
            // The overload that takes flags exists from Android N. ModeLegacy keeps the parsing of
            // the single-argument call, which is used below N.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                result = Android.Text.Html.FromHtml(formatted, Android.Text.FromHtmlOptions.ModeLegacy);
            else
                result = Android.Text.Html.FromHtml(formatted);
            _textViewCurrency.TextFormatted = result;

            // Outside production builds, the version rows are shown and the version string is
            // filled in.
            if (!new AndroidPlatformDetails().IsProduction())
            {
                SetViewPropertyVisibility(Resource.Id.txt_app_version, ViewStates.Visible);
                SetViewPropertyVisibility(Resource.Id.txt_app_version_string, ViewStates.Visible);
                SetViewPropertyText(Resource.Id.txt_app_version_string, new AndroidPlatformDetails().AppVersion());
            }
        }

        /// <summary>
        /// Preselects the spinner item whose string equals ViewModel.CurrentCurrency.
        /// </summary>
        private void SetSpinnerCurrency()
        {
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.spinner, ViewModel.Currency.ToArray());
            arrayAdapter.SetDropDownViewResourceId(Resource.Layout.spinner_dropdown);
            _spinnerCurrency.Adapter = arrayAdapter;
            var currentCurrency = ViewModel.CurrentCurrency;
            var position = arrayAdapter.GetPosition(currentCurrency);
            _spinnerCurrency.SetSelection(position);
        }

        /// <summary>
        /// The spinner lists the interval display values. The preselected one belongs to the entry
        /// whose key equals the saved check interval; when no key matches, it falls back to the
        /// first entry's value.
        /// </summary>
        private void SetSpinnerCheckInterval()
        {
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.spinner, ViewModel.Intervals.Select(t => t.Value).ToArray());
            arrayAdapter.SetDropDownViewResourceId(Resource.Layout.spinner_dropdown_example);
            _spinnerCheckInterval.Adapter = arrayAdapter;
            var currentInterval = ViewModel.Intervals.FirstOrDefault().Value;

            // Projecting to an anonymous type makes a no-match result null, which the check below
            // tests for.
            var checkedInterval = ViewModel.Intervals.Where(p => p.Key == Settings.PersistentNotificationsCheckInterval)
                .Select(p => new { p.Key, p.Value }).FirstOrDefault();

            if (checkedInterval != null)
            {
                currentInterval = checkedInterval.Value;
            }

            var position = arrayAdapter.GetPosition(currentInterval);
            _spinnerCheckInterval.SetSelection(position);
        }

        /// <summary>
        /// Lists country display names and selects the entry whose key equals
        /// Settings.CurrentLocationCountry. Unlike the interval and currency spinners, it sets no
        /// drop-down layout.
        /// </summary>
        private void SetSpinnerCurrentCountry()
        {
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.spinner, ViewModel.Countries
                .Select(t => t.Value).ToArray());
            _spinnerCurrentCountry.Adapter = arrayAdapter;
            var currentCountry = ViewModel.Countries
                .FirstOrDefault(t => t.Key.Equals(Settings.CurrentLocationCountry));
            var position = arrayAdapter.GetPosition(currentCountry.Value);
            _spinnerCurrentCountry.SetSelection(position);
        }

        /// <summary>
        /// Same as SetSpinnerCurrentCountry, but reads HomeCountries and Settings.HomeCountry.
        /// </summary>
        private void SetSpinnerHomeCountry()
        {
            var arrayAdapter = new StringArrayAdapter(Activity, Resource.Layout.spinner, ViewModel.HomeCountries
                .Select(t => t.Value).ToArray());
            _spinnerHomeCountry.Adapter = arrayAdapter;
            var currentCountry = ViewModel.HomeCountries
                .FirstOrDefault(t => t.Key.Equals(Settings.HomeCountry));
            var position = arrayAdapter.GetPosition(currentCountry.Value);
            _spinnerHomeCountry.SetSelection(position);
        }

        /// <summary>
        /// Maps the chosen display string back to its key by value equality, so duplicate display
        /// strings resolve to the first match. It then stores the key and restarts the persistent
        /// service.
        /// </summary>
        private void OnItemSelectedSpinnerCheckInterval(object sender, ItemSelectedEventArgs e)
        {
            if (!(sender is Spinner spinner)) return;
            if (!(spinner.Adapter is StringArrayAdapter adapter)) return;
            var selectedInterval = adapter.GetItem(e.Position);
            var intervalItem = ViewModel.Intervals.FirstOrDefault(t => t.Value.Equals(selectedInterval));
            Settings.PersistentNotificationsCheckInterval = intervalItem.Key;
            // Runs on a thread-pool thread so that the two-second blocking wait between stop and
            // start does not hold the UI thread.
            Task.Run(() =>
            {
                // Activity is read when the task runs. If the fragment has been detached by then,
                // the check fails and nothing is restarted.
                if (Activity is MainActivity mainActivity)
                {
                    mainActivity.StopPersistentService();
                    Task.Delay(2000).Wait();
                    mainActivity.StarPersistentService();
                }
            });
        }

        /// <summary>
        /// Hands the selected string straight to the view model; no key lookup is needed for
        /// currencies.
        /// </summary>
        private void OnItemSelectedSpinnerCurrency(object sender, ItemSelectedEventArgs e)
        {
            if (!(sender is Spinner spinner)) return;
            if (!(spinner.Adapter is StringArrayAdapter adapter)) return;
            var selectedCurrency = adapter.GetItem(e.Position);
            ViewModel.CurrentCurrency = selectedCurrency;
        }

        /// <summary>
        /// Reverse lookup from display name to key against Countries, stored as the current
        /// location country.
        /// </summary>
        private void OnItemSelectedSpinnerCurrentCountry(object sender, ItemSelectedEventArgs e)
        {
            if (!(sender is Spinner spinner)) return;
            if (!(spinner.Adapter is StringArrayAdapter adapter)) return;
            var currentCountry = ViewModel.Countries
                .FirstOrDefault(t => t.Value.Equals(adapter.GetItem(e.Position)));
            Settings.CurrentLocationCountry = currentCountry.Key;
        }

        /// <summary>
        /// The same reverse lookup against HomeCountries, with the key stored as
        /// Settings.HomeCountry.
        /// </summary>
        private void OnItemSelectedSpinnerHomeCountry(object sender, ItemSelectedEventArgs e)
        {
            if (!(sender is Spinner spinner)) return;
            if (!(spinner.Adapter is StringArrayAdapter adapter)) return;
            var currentCountry = ViewModel.HomeCountries
                .FirstOrDefault(t => t.Value.Equals(adapter.GetItem(e.Position)));
            Settings.HomeCountry = currentCountry.Key;
        }
    }
}
