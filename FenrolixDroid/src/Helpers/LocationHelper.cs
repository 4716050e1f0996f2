/*
 * Works out the device's country code and coordinates. GetLocation starts from the default
 * locale's country. With a last known fix and a connection, it takes a reverse-geocoded code;
 * without one, it falls back to the mobile network's country. GetLocationByCoordinates uses only
 * the geocoding path. Both rely on GetCoordinates, which needs both location permissions and reads
 * the passive provider's cached fix without requesting a new one. Results are recorded in Settings
 * through ChangeSettingsCountryCode.
 */
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Telephony;
using Android.Util;
using Java.Lang;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using System;
using Location = Fenrolix.Interfaces.Location;

namespace Fenrolix.Droid.Helpers
{
    public class LocationHelper : ILocationHelper
    {
        public Location GetLocation()
        {
            var location = new Location();
            var locale = Java.Util.Locale.Default;
            // This is the starting value, kept when the later steps give nothing. For example,
            // locale "en_US" gives "US".
            location.CountryCode = locale.Country.ToUpper();
            location.Coordinates = GetCoordinates();
            string countryCode = null;

            if (location.Coordinates != null)
            {
                if (ConnectivityHelper.IsConnected())
                {
                    countryCode = new GoogleApisHelper(location.Coordinates).GetCountryCode();
                }
                if (!string.IsNullOrEmpty(countryCode))
                {
                    location.CountryCode = countryCode;
                }
            }
            // The telephony fallback runs when there is no fix, or when geocoding returned
            // nothing, for example while offline with a cached fix.
            if (location.Coordinates == null || string.IsNullOrEmpty(countryCode))
            {
                var telephonyManager = global::Android.App.Application.Context
                    .GetSystemService(Context.TelephonyService) as TelephonyManager;
                // PhoneType.None means no phone radio, so there is no network country to read. The
                // ISO code is lower-case, so "us" becomes "US".
                if (telephonyManager != null && telephonyManager.PhoneType != PhoneType.None)
                {
                    if (!string.IsNullOrEmpty(telephonyManager.NetworkCountryIso))
                    {
                        location.CountryCode = telephonyManager.NetworkCountryIso.ToUpper();
                    }
                }
            }

            // Always called, even when the code is still the locale's.
            ChangeSettingsCountryCode(location);
            return location;
        }

        /// <summary>
        /// Returns null without location permission or a last known fix; when offline or when
        /// geocoding fails the country code stays unset and the country settings are kept.
        /// </summary>
        public Location GetLocationByCoordinates()
        {
            var location = new Location();
            var coordinates = GetCoordinates();
            if (coordinates != null)
            {
                location.Coordinates = coordinates;                
                if (ConnectivityHelper.IsConnected())
                {
                    location.CountryCode = new GoogleApisHelper(coordinates.Latitude, coordinates.Longitude).GetCountryCode();
                }
                if (!string.IsNullOrEmpty(location.CountryCode))
                {
                    ChangeSettingsCountryCode(location);
                }

                return location;
            }
            return null;
        }

        private static void ChangeSettingsCountryCode(Location location)
        {
            // CurrentLocationCountry is written only when the code differs from the last recorded
            // one, while LastLocationCountry is always updated. For example, last "US" and new
            // "CA" set both to "CA"; a repeat "CA" leaves CurrentLocationCountry alone.
            if (location.CountryCode != Fenrolix.Helpers.Settings.LastLocationCountry)
            {
                Fenrolix.Helpers.Settings.CurrentLocationCountry = location.CountryCode;
            }
            Fenrolix.Helpers.Settings.LastLocationCountry = location.CountryCode;
        }

        public Coordinates GetCoordinates()
        {
            if (!LocationPermissionIsGranted())
                return null;

            var locationManager = global::Android.App.Application.Context.GetSystemService(Context.LocationService) as LocationManager;
            // The passive provider returns a cached fix from other location requests and is null
            // when there is none.
            var lastKnownLocation = locationManager?.GetLastKnownLocation(LocationManager.PassiveProvider);
            if (lastKnownLocation != null)
            {
                return new Coordinates
                {
                    Longitude = lastKnownLocation.Longitude,
                    Latitude = lastKnownLocation.Latitude
                };
            }
            return null;
        }

        public static bool LocationPermissionIsGranted()
        {
            var permissionLocation = Android.Support.V4.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context,
                Android.Manifest.Permission.AccessFineLocation);
            Log.Debug("Fenrolix", $"Manifest.Permission.AccessFineLocation: {permissionLocation}");

            var permissionCoarseLocation = Android.Support.V4.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context,
                            Android.Manifest.Permission.AccessCoarseLocation);
            Log.Debug("Fenrolix", $"Manifest.Permission.AccessCoarseLocation: {permissionCoarseLocation}");
            // Both fine and coarse must be granted; coarse alone gives false.
            return permissionLocation == Permission.Granted && permissionCoarseLocation == Permission.Granted;
        }
    }
}
