/*
 * Plain Newtonsoft.Json classes that map a Google geocoding response. Example is the root, holding
 * a results list and a status string. Each Result holds address components with a long name, a
 * short name and type tags. Geometry groups bounds, a location and a viewport. Each JsonProperty
 * attribute binds a snake_case key to a PascalCase property, so a property can be renamed freely,
 * but changing an attribute string breaks the mapping. The classes hold no logic and share no
 * state.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenrolix.Models.GoogleApis
{
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        /// <summary>
        /// A component can carry several type tags, so matching on one tag means searching this
        /// list.
        /// </summary>
        [JsonProperty("types")]
        public IList<string> Types { get; set; }
    }

    public class Bounds
    {
        [JsonProperty("northeast")]
        public Northeast Northeast { get; set; }

        [JsonProperty("southwest")]
        public Southwest Southwest { get; set; }
    }

    public class Example
    {
        [JsonProperty("results")]
        public IList<Result> Results { get; set; }

        /// <summary>
        /// Status stays a string rather than an enum, so any check against it compares exact text.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class Geometry
    {
        [JsonProperty("bounds")]
        public Bounds Bounds { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("location_type")]
        public string LocationType { get; set; }

        [JsonProperty("viewport")]
        public Viewport Viewport { get; set; }
    }

    public class Location
    {
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }

    public class Northeast
    {
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }

    /// <summary>
    /// One geocoding match; its address components carry the country.
    /// </summary>
    public class Result
    {
        [JsonProperty("address_components")]
        public IList<AddressComponent> AddressComponents { get; set; }
    }

    public class Southwest
    {
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }

    public class Viewport
    {
        [JsonProperty("northeast")]
        public Northeast Northeast { get; set; }

        [JsonProperty("southwest")]
        public Southwest Southwest { get; set; }
    }
}
