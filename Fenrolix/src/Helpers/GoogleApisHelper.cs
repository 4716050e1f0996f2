/*
 * Turns a latitude and longitude into a country code through the Google Geocoding JSON API.
 * GetLocation and GetCountryCode run the same four steps in order (build the URL, fetch it,
 * deserialize, read the country), each leaving its output in a field for the next. Network, parse
 * and lookup failures are logged and swallowed, so the caller then gets a Location whose
 * CountryCode was not filled in. Each call repeats the request and returns the same Location
 * instance.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Fenrolix.Extensions;
using Fenrolix.Interfaces;
using Fenrolix.Models.GoogleApis;
using Location = Fenrolix.Interfaces.Location;

namespace Fenrolix.Helpers
{
    public class GoogleApisHelper
    {
        /// <summary>
        /// The geocoding host comes from the FENROLIX_GEO_HOST environment variable when it is set.
        /// </summary>
        private static string UrlPattern => (Environment.GetEnvironmentVariable("FENROLIX_GEO_HOST") ?? "http://maps.googleapis.com") + "/maps/api/geocode/json?latlng={0},{1}&sensor=true";
        private readonly double _latitude;

        private readonly double _longitude;
        private string _endpoint;
        private string _response;
        private readonly Location _location;
        private Example _result;

        public GoogleApisHelper(double latitude, double longitude)
        {
            _latitude = latitude;
            _longitude = longitude;
            _location = new Location();
        }

        /// <summary>
        /// A null Coordinates leaves both values at 0, so the request is made for 0,0.
        /// </summary>
        public GoogleApisHelper(Coordinates locationCoordinates)
        {
            if (locationCoordinates != null)
            {
                _latitude = locationCoordinates.Latitude;
                _longitude = locationCoordinates.Longitude;
            }

            _location = new Location();
        }

        private void BuildEndpoint()
        {
            // A "." separator keeps the query valid whatever the device culture; some cultures
            // would otherwise format 48.5 as 48,5.
            var culture = new NumberFormatInfo { NumberDecimalSeparator = "." };
            _endpoint = string.Format(UrlPattern,
                _latitude.ToString(culture),
                _longitude.ToString(culture));
        }

        private void MakeRequest()
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // Result blocks until the response arrives; a failure is logged with the
                    // coordinates and leaves _response unchanged, which is null on the first call.
                    var task = httpClient.GetStringAsync(_endpoint);
                    _response = task.Result;
                }
            }
            catch (Exception e)
            {
                var latLong = FenrolixJsonConvert.SerializeObject(new { latitude = _latitude, longitude = _longitude });
                Logger.LogError(e, nameof(GoogleApisHelper), latLong, _endpoint);
            }
        }

        private void DeserializeResult()
        {
            if (string.IsNullOrEmpty(_response))
            {
                return;
            }

            try
            {
                _result = FenrolixJsonConvert.DeserializeObject<Example>(_response);
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(GoogleApisHelper));
            }
        }

        private void ParseCountryCode()
        {
            try
            {
                // Only the first result is read; a component counts as the country when its first
                // type is exactly "country", and a later match overwrites an earlier one.
                var addressComponentList = _result?.Results?.ElementAtOrDefault(0)?.AddressComponents;
                addressComponentList?.ForEach(t =>
                {
                    if (t.Types == null)
                    {
                        return;
                    }

                    var firstType = t.Types.ElementAtOrDefault(0);

                    if (firstType == null)
                    {
                        return;
                    }

                    if (firstType.Equals("country"))
                    {
                        _location.CountryCode = t.ShortName;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.LogError(e, nameof(GoogleApisHelper));
            }
        }

        public Location GetLocation()
        {
            BuildEndpoint();
            MakeRequest();
            DeserializeResult();
            ParseCountryCode();
            return _location;
        }

        public string GetCountryCode()
        {
            BuildEndpoint();
            MakeRequest();
            DeserializeResult();
            ParseCountryCode();
            return _location?.CountryCode;
        }
    }
}
