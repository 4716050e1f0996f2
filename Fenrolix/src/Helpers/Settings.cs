/*
 * Persists app settings through the Plugin.Settings store returned by CrossSettings.Current. Each
 * public static property pairs a private key string with a default. Its getter calls
 * GetValueOrDefault, so the default comes back until a value has been written, and its setter
 * calls AddOrUpdateValue, which writes to the store. A read never saves the default, so changing a
 * default changes what every unwritten setting reports. The class keeps no state of its own, and
 * ResetAccess is its only method besides the property accessors.
 */
using System;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace Fenrolix.Helpers
{
	/// <summary>
	/// This is the Settings static class that can be used in your Core solution or in any
	/// of your client applications. All settings are laid out the same exact way with getters
	/// and setters. 
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Key strings are the names that values are stored under. Editing one makes its getter
		/// return the default again, because earlier values stay under the old text.
		/// </summary>
		private const string AccessTokenKey = "access_token_key";
		private const string AllowLocationKey = "allow_location_key";
		/// <summary>
		/// Location access reads as allowed until something writes false.
		/// </summary>
		private const bool AllowLocationDefault = true;
		private const string PersistantNotificationsAlwaysShownKey = "persistant_notifications_always_shown_key";
		private const string PersistantNotificationsCheckIntervalKey = "persistant_notifications_check_interval_key";
		/// <summary>
		/// The stored key text is matched exactly as written, so it must stay unchanged even where
		/// it differs from the constant's name.
		/// </summary>
		private const string PushDeviceTokenKey = "push_devise_token_key";
		private const string LoginUserKey = "login_user_key";
		private const string IdUserKey = "id_user_key";
		private const string DBVersionKey = "db_version";
		private const string UpgradeMessageKey = "upgrade_message_key";
		private const string UpgradeMessageBuildDateKey = "upgrade_message_build_date_key";
		private const string BuildDateInitDbKey = "build_date_init_db_key";
		private const string PreferredCurrencyKey = "preferred_currency_key";
		/// <summary>
		/// These two keys use their own constant names as key text, unlike the snake_case keys
		/// around them; their long defaults of 0 are returned until a time is first written.
		/// </summary>
		private const string LocationCheckedTimeKey = "LocationCheckedTimeKey";
		private const long LocationCheckedTimeDefault = 0;
		private const string PersistantCheckedTimeKey = "PersistantCheckedTimeKey";
		private const long PersistantCheckedTimeDefault = 0;
		private const string LastLocationCountryKey = "last_location_country_key";
		private const string CurrentLocationCountryKey = "current_location_country_key";
		private const string HomeCountryKey = "home_country_key";
		private const string LatitudeKey = "latitude";
		private const string LongitudeKey = "longitude";
		private const string ReferrerInfoKey = "referrer_info";
		private const string BackgroundColorKey = "background_color_id";
		private const string DontShowAgainKey = "dont_show_again_key";
		private const bool DontShowAgainDefault = false;
		private const string DontShowBrowserPopupKey = "dont_show_browser_popup_key";
		private const bool DontShowBrowserPopupDefault = false;
		private const string ShowRateViewKey = "show_rate_view_key";
		private const bool ShowRateViewDefault = true;
		private const string ShowRateAlertKey = "show_rate_alert_key";
		private const bool ShowRateAlerDefault = false;
		private const string SitesSelectCountKey = "sites_select_count_key";
		private const int SitesSelectCountDefault = 0;
		private const string RateDialogIdKey = "rate_dialog_id_key";
		private const int RateDialogIdDefault = 0;
		

		/// <summary>
		/// Fetches CrossSettings.Current on every access instead of caching it, so each getter and
		/// setter goes through the plugin's current instance.
		/// </summary>
		private static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}


		#region Setting Constants

		/// <summary>
		/// Defaults declared static readonly rather than const are evaluated once, when the class
		/// is first used, so the ones that draw on DeveloperOptions.PRODUCTION are fixed for the
		/// whole process.
		/// </summary>
		private static readonly String AccessTokenDefault = string.Empty;
		/// <summary>
		/// True when DeveloperOptions.PRODUCTION is false and false when it is true. The setting
		/// therefore reports always-shown before any write only when PRODUCTION is false.
		/// </summary>
		private static readonly bool PersistantNotificationsAlwaysShownDefault = !DeveloperOptions.PRODUCTION;
		/// <summary>
		/// Milliseconds. With PRODUCTION true this is 4 h = 4 × 3,600,000 = 14,400,000; otherwise
		/// it is 10 min = 600,000. Both fit well inside an int's limit of about 2.1 billion, so the
		/// cast from TotalMilliseconds loses nothing.
		/// </summary>
		private static readonly int PersistantNotificationsCheckIntervalDefault = DeveloperOptions.PRODUCTION ? (int)TimeSpan.FromHours(4).TotalMilliseconds : (int)TimeSpan.FromMinutes(10).TotalMilliseconds;
		private static readonly String PushDeviceTokenDefault = "";
		private static readonly String LoginUserDefault = "";
		private static readonly String IdUserDefault = "";
		/// <summary>
		/// A DBVersion of 0 is what the getter returns before any version has been saved.
		/// </summary>
		private static readonly int DBVersionDefault =  0;
		private static readonly String UpgradeMessageDefault = string.Empty;
		private static readonly String UpgradeMessageBuildDateDefault = string.Empty;
		private static readonly String BuildDateInitDbDefault = string.Empty;
		/// <summary>
		/// Currency and the three country settings report USD and US until they are written.
		/// </summary>
		private static readonly string PreferredCurrencyDefault = "USD";
		private static readonly string LastLocationCountryDefault = "US";
		private static readonly string CurrentLocationCountryDefault = "US";
		private static readonly string HomeCountryDefault = "US";
		/// <summary>
		/// Before any write both coordinates read as 0, the same values a stored position at 0,0
		/// would give, so unset and stored cannot be told apart by the value alone.
		/// </summary>
		private static readonly double LatitudeDefault = 0;
		private static readonly double LongitudeDefault = 0;
		private static readonly string ReferrerInfoDefault = string.Empty;
		private static readonly int BackgroundColorDefault = 0;
		#endregion


		/// <summary>
		/// Empty until written, and empty again after ResetAccess.
		/// </summary>
		public static string AccessToken
		{
			get { return AppSettings.GetValueOrDefault(AccessTokenKey, AccessTokenDefault); }
			set { AppSettings.AddOrUpdateValue(AccessTokenKey, value); }
		}

		/// <summary>
		/// Uses the const default true declared above, not a value from the region below.
		/// </summary>
		public static bool AllowLocation
		{
			get { return AppSettings.GetValueOrDefault(AllowLocationKey, AllowLocationDefault); }
			set { AppSettings.AddOrUpdateValue(AllowLocationKey, value); }
		}

		public static int DBVersion
		{
			get { return AppSettings.GetValueOrDefault(DBVersionKey, DBVersionDefault); }
			set { AppSettings.AddOrUpdateValue(DBVersionKey, value); }
		}

		public static string LoginUser
		{
			get { return AppSettings.GetValueOrDefault(LoginUserKey, LoginUserDefault); }
			set { AppSettings.AddOrUpdateValue(LoginUserKey, value); }
		}

		public static string IdUser
		{
			get { return AppSettings.GetValueOrDefault(IdUserKey, IdUserDefault); }
			set { AppSettings.AddOrUpdateValue(IdUserKey, value); }
		}

		public static bool PersistentNotificationsAlwaysShown
		{
			get { return AppSettings.GetValueOrDefault(PersistantNotificationsAlwaysShownKey, PersistantNotificationsAlwaysShownDefault); }
			set { AppSettings.AddOrUpdateValue(PersistantNotificationsAlwaysShownKey, value); }
		}

		public static string UpgradeMessage
		{
			get { return AppSettings.GetValueOrDefault(UpgradeMessageKey, UpgradeMessageDefault); }
			set { AppSettings.AddOrUpdateValue(UpgradeMessageKey, value); }
		}

		public static string UpgradeMessageBuildDate
		{
			get { return AppSettings.GetValueOrDefault(UpgradeMessageBuildDateKey, UpgradeMessageBuildDateDefault); }
			set { AppSettings.AddOrUpdateValue(UpgradeMessageBuildDateKey, value); }
		}

		public static string BuildDateInitDb
		{
			get { return AppSettings.GetValueOrDefault(BuildDateInitDbKey, BuildDateInitDbDefault); }
			set { AppSettings.AddOrUpdateValue(BuildDateInitDbKey, value); }
		}

		/// <summary>
		/// Read back in milliseconds; a stored value replaces the build-dependent default computed
		/// above.
		/// </summary>
		public static int PersistentNotificationsCheckInterval
		{
			get { return AppSettings.GetValueOrDefault(PersistantNotificationsCheckIntervalKey, PersistantNotificationsCheckIntervalDefault); }
			set { AppSettings.AddOrUpdateValue(PersistantNotificationsCheckIntervalKey, value); }
		}

		public static string PushDeviceToken
		{
			get { return AppSettings.GetValueOrDefault(PushDeviceTokenKey, PushDeviceTokenDefault); }
			set { AppSettings.AddOrUpdateValue(PushDeviceTokenKey, value); }
		}

		public static string PreferredCurrency
		{
			get { return AppSettings.GetValueOrDefault(PreferredCurrencyKey, PreferredCurrencyDefault); }
			set { AppSettings.AddOrUpdateValue(PreferredCurrencyKey, value); }
		}

		/// <summary>
		/// Reads 0 until first written, so a 0 result covers both never-set and a written 0.
		/// </summary>
		public static long LocationCheckedTime
		 {
			get { return AppSettings.GetValueOrDefault(LocationCheckedTimeKey, LocationCheckedTimeDefault); }
			set { AppSettings.AddOrUpdateValue(LocationCheckedTimeKey, value); }
		}

		public static long PersistantCheckedTime
		 {
			get { return AppSettings.GetValueOrDefault(PersistantCheckedTimeKey, PersistantCheckedTimeDefault); }
			set { AppSettings.AddOrUpdateValue(PersistantCheckedTimeKey, value); }
		}

		public static string HomeCountry
		{
			get { return AppSettings.GetValueOrDefault(HomeCountryKey, HomeCountryDefault); }
			set { AppSettings.AddOrUpdateValue(HomeCountryKey, value); }
		}

		public static string CurrentLocationCountry
		{
			get { return AppSettings.GetValueOrDefault(CurrentLocationCountryKey, CurrentLocationCountryDefault); }
			set { AppSettings.AddOrUpdateValue(CurrentLocationCountryKey, value); }
		}

		public static string LastLocationCountry
		{
			get { return AppSettings.GetValueOrDefault(LastLocationCountryKey, LastLocationCountryDefault); }
			set { AppSettings.AddOrUpdateValue(LastLocationCountryKey, value); }
		}

		public static double Latitude
		{
			get { return AppSettings.GetValueOrDefault(LatitudeKey, LatitudeDefault); }
			set { AppSettings.AddOrUpdateValue(LatitudeKey, value); }
		}

		public static double Longitude
		{
			get { return AppSettings.GetValueOrDefault(LongitudeKey, LongitudeDefault); }
			set { AppSettings.AddOrUpdateValue(LongitudeKey, value); }
		}

		public static string ReferrerInfo
		{
			get { return AppSettings.GetValueOrDefault(ReferrerInfoKey, ReferrerInfoDefault); }
			set { AppSettings.AddOrUpdateValue(ReferrerInfoKey, value); }
		}

		public static bool DontShowAgain
		{
			get { return AppSettings.GetValueOrDefault(DontShowAgainKey, DontShowAgainDefault); }
			set { AppSettings.AddOrUpdateValue(DontShowAgainKey, value); }
		}

		public static bool DontShowBrowserPopup
		{
			get { return AppSettings.GetValueOrDefault(DontShowBrowserPopupKey, DontShowBrowserPopupDefault); }
			set { AppSettings.AddOrUpdateValue(DontShowBrowserPopupKey, value); }
		}

		public static bool ShowRateView
		{
			get { return AppSettings.GetValueOrDefault(ShowRateViewKey, ShowRateViewDefault); }
			set { AppSettings.AddOrUpdateValue(ShowRateViewKey, value); }
		}

		/// <summary>
		/// Reads with ShowRateAlerDefault, which is false, while ShowRateView defaults to true.
		/// </summary>
		public static bool ShowRateAlert
		{
			get { return AppSettings.GetValueOrDefault(ShowRateAlertKey, ShowRateAlerDefault); }
			set { AppSettings.AddOrUpdateValue(ShowRateAlertKey, value); }
		}

		/// <summary>
		/// No increment helper exists here, so a caller must read the value, add to it and assign
		/// it back.
		/// </summary>
		public static int SitesSelectCount
		{
			get { return AppSettings.GetValueOrDefault(SitesSelectCountKey, SitesSelectCountDefault); }
			set { AppSettings.AddOrUpdateValue(SitesSelectCountKey, value); }
		}

		public static int RateDialogId
		{
			get { return AppSettings.GetValueOrDefault(RateDialogIdKey, RateDialogIdDefault); }
			set { AppSettings.AddOrUpdateValue(RateDialogIdKey, value); }
		}

		/// <summary>
		/// The property is named BackgroundColorId but is stored under BackgroundColorKey, whose
		/// key text is background_color_id.
		/// </summary>
		public static int BackgroundColorId
		{
			get { return AppSettings.GetValueOrDefault(BackgroundColorKey, BackgroundColorDefault); }
			set { AppSettings.AddOrUpdateValue(BackgroundColorKey, value); }
		}

		/// <summary>
		/// Writes the empty default back rather than removing the key, so AccessToken then returns
		/// an empty string, just as it does before any token was stored.
		/// </summary>
		public static void ResetAccess()
		{
			AccessToken = AccessTokenDefault;
		}
	}
}
