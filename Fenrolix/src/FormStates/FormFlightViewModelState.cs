/*
 * Holds the fields of a flight search form as a JSON-serializable state, with every property bound
 * to an explicit Newtonsoft JsonProperty name. The first leg carries the type, class of service,
 * and departure and return dates. Legs two to five each add an enabled flag, from and to texts,
 * and a single departure date. Each location comes as a typed text, a formatted autofill text and
 * a temporary text, and nullable airport ids for all ten endpoints are gathered at the end. There
 * is no logic, so nothing ties the flags, counts or ids together.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrolix.Models;

namespace Fenrolix.FormStates
{
	public class FormFlightViewModelState : BaseFormModelState
	{
		#region Flight properties

		#region Flight 1

		/// <summary>
		/// Stored as a plain int; this class neither limits nor names its values.
		/// </summary>
		[JsonProperty("FormFlightType")]
		public int FormFlightType { get; set; }

		[JsonProperty("FormClassOfService")]
		public string FormClassOfService { get; set; }

		/// <summary>
		/// The JSON key FormFlyingFromTmp differs from the property name. Serialized data uses the
		/// key, so the key must stay as written for saved state to load.
		/// </summary>
		[JsonProperty("FormFlyingFromTmp")]
		public string FormFlyingFromTemp { get; set; }

		[JsonProperty("FormFlyingFrom")]
		public string FormFlyingFrom { get; set; }

		[JsonProperty("FormFlyingFromAutoFilledFormatted")]
		public string FormFlyingFromAutoFilledFormatted { get; set; }

		/// <summary>
		/// Not nullable, so JSON without this key yields DateTime.MinValue. The return date is kept
		/// whatever FormFlightType holds.
		/// </summary>
		[JsonProperty("FormDepartureDate")]
		public DateTime FormDepartureDate { get; set; }

		[JsonProperty("FormReturnDate")]
		public DateTime FormReturnDate { get; set; }

		[JsonProperty("FormFlyingTo")]
		public string FormFlyingTo { get; set; }

		[JsonProperty("FormFlyingToAutoFilledFormatted")]
		public string FormFlyingToAutoFilledFormatted { get; set; }

		/// <summary>
		/// The key FormFlyingToTmp again uses Tmp rather than the property's Temp.
		/// </summary>
		[JsonProperty("FormFlyingToTmp")]
		public string FormFlyingToTemp { get; set; }
		#endregion

		#region Flight 2
		/// <summary>
		/// Only legs two to five have an enabled flag; the first leg has none. A disabled leg still
		/// keeps its texts, date and ids.
		/// </summary>
		[JsonProperty("Flight2Enabled")]
		public bool Flight2Enabled { get; set; }

		[JsonProperty("FormFlyingFrom2")]
		public string FormFlyingFrom2 { get; set; }

		[JsonProperty("FormFlyingFrom2AutoFilledFormatted")]
		public string FormFlyingFrom2AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingFrom2Temp")]
		public string FormFlyingFrom2Temp { get; set; }

		[JsonProperty("FormFlyingTo2")]
		public string FormFlyingTo2 { get; set; }

		[JsonProperty("FormFlyingTo2AutoFilledFormatted")]
		public string FormFlyingTo2AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingTo2Temp")]
		public string FormFlyingTo2Temp { get; set; }

		/// <summary>
		/// Each extra leg stores one departure date and no return date.
		/// </summary>
		[JsonProperty("FormFlight2DepartureDate")]
		public DateTime FormFlight2DepartureDate { get; set; }
		#endregion

		#region Flight 3
		[JsonProperty("Flight3Enabled")]
		public bool Flight3Enabled { get; set; }

		[JsonProperty("FormFlyingFrom3")]
		public string FormFlyingFrom3 { get; set; }

		[JsonProperty("FormFlyingFrom3AutoFilledFormatted")]
		public string FormFlyingFrom3AutoFilledFormatted { get; set; }

		/// <summary>
		/// Leg three's temp keys use Tmp, while legs two, four and five use Temp. Both spellings
		/// must be kept for existing JSON to map onto these properties.
		/// </summary>
		[JsonProperty("FormFlyingFrom3Tmp")]
		public string FormFlyingFrom3Temp { get; set; }

		[JsonProperty("FormFlyingTo3")]
		public string FormFlyingTo3 { get; set; }

		[JsonProperty("FormFlyingTo3AutoFilledFormatted")]
		public string FormFlyingTo3AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingTo3Tmp")]
		public string FormFlyingTo3Temp { get; set; }

		[JsonProperty("FormFlight3DepartureDate")]
		public DateTime FormFlight3DepartureDate { get; set; }
		#endregion

		#region Flight 4
		[JsonProperty("Flight4Enabled")]
		public bool Flight4Enabled { get; set; }

		[JsonProperty("FormFlyingFrom4")]
		public string FormFlyingFrom4 { get; set; }

		[JsonProperty("FormFlyingFrom4AutoFilledFormatted")]
		public string FormFlyingFrom4AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingFrom4Temp")]
		public string FormFlyingFrom4Temp { get; set; }

		[JsonProperty("FormFlyingTo4")]
		public string FormFlyingTo4 { get; set; }

		[JsonProperty("FormFlyingTo4AutoFilledFormatted")]
		public string FormFlyingTo4AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingTo4Temp")]
		public string FormFlyingTo4Temp { get; set; }

		[JsonProperty("FormFlight4DepartureDate")]
		public DateTime FormFlight4DepartureDate { get; set; }
		#endregion

		#region Flight 5
		[JsonProperty("Flight5Enabled")]
		public bool Flight5Enabled { get; set; }

		[JsonProperty("FormFlyingFrom5")]
		public string FormFlyingFrom5 { get; set; }

		[JsonProperty("FormFlyingFrom5AutoFilledFormatted")]
		public string FormFlyingFrom5AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingFrom5Temp")]
		public string FormFlyingFrom5Temp { get; set; }

		[JsonProperty("FormFlyingTo5")]
		public string FormFlyingTo5 { get; set; }

		[JsonProperty("FormFlyingTo5AutoFilledFormatted")]
		public string FormFlyingTo5AutoFilledFormatted { get; set; }

		[JsonProperty("FormFlyingTo5Temp")]
		public string FormFlyingTo5Temp { get; set; }

		[JsonProperty("FormFlight5DepartureDate")]
		public DateTime FormFlight5DepartureDate { get; set; }
		#endregion

		[JsonProperty("FormNonStop")]
		public bool FormNonStop { get; set; }

		/// <summary>
		/// The traveler list and TravelersCount are stored separately, and no code here keeps the
		/// count equal to the list's length. The list is null unless it is set.
		/// </summary>
		[JsonProperty("FormTravelersTypes")]
		public List<TravelerType> FormTravelersTypes { get; set; }

		[JsonProperty("TravelersCount")]
		public int TravelersCount { get; set; }

        /// <summary>
        /// Airport ids for the ten endpoints sit apart from their legs. Because they are nullable,
        /// an unset id serializes as null instead of 0.
        /// </summary>
        [JsonProperty("FormIdFlyingFromAirport")]
        public int? FormIdFlyingFromAirport { get; set; }

        [JsonProperty("FormIdFlyingToAirport")]
        public int? FormIdFlyingToAirport { get; set; }

        [JsonProperty("FormIdFlyingFrom2Airport")]
        public int? FormIdFlyingFrom2Airport { get; set; }

        [JsonProperty("FormIdFlyingTo2Airport")]
        public int? FormIdFlyingTo2Airport { get; set; }

        [JsonProperty("FormIdFlyingFrom3Airport")]
        public int? FormIdFlyingFrom3Airport { get; set; }

        [JsonProperty("FormIdFlyingTo3Airport")]
        public int? FormIdFlyingTo3Airport { get; set; }

        [JsonProperty("FormIdFlyingFrom4Airport")]
        public int? FormIdFlyingFrom4Airport { get; set; }

        [JsonProperty("FormIdFlyingTo4Airport")]
        public int? FormIdFlyingTo4Airport { get; set; }

        [JsonProperty("FormIdFlyingFrom5Airport")]
        public int? FormIdFlyingFrom5Airport { get; set; }

        [JsonProperty("FormIdFlyingTo5Airport")]
        public int? FormIdFlyingTo5Airport { get; set; }
        #endregion
    }
}
