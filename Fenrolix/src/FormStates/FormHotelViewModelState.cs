/*
 * Holds a hotel search form's values for JSON round-tripping through Newtonsoft. These are a
 * location with its formatted autofill text and nullable airport and city ids, check-in and
 * check-out dates, and adult, child, room and traveler counts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrolix.Models;

namespace Fenrolix.FormStates
{
	public class FormHotelViewModelState : BaseFormModelState
	{
		#region Hotel properties

		[JsonProperty("FormLocation")]
		public string FormLocation { get; set; }

		[JsonProperty("FormLocationAutoFilledFormatted")]
		public string FormLocationAutoFilledFormatted { get; set; }

		[JsonProperty("FormCheckInDate")]
		public DateTime FormCheckInDate { get; set; }

		[JsonProperty("FormCheckOutDate")]
		public DateTime FormCheckOutDate { get; set; }

		/// <summary>
		/// The adult and child counts, the traveler list and TravelersCount are independent fields,
		/// and nothing here checks that they agree.
		/// </summary>
		[JsonProperty("FormAdultCount")]
		public int FormAdultCount { get; set; }

		[JsonProperty("FormChildrenCount")]
		public int FormChildrenCount { get; set; }

		[JsonProperty("FormTravelersTypes")]
		public List<TravelerType> FormTravelersTypes { get; set; }

		[JsonProperty("TravelersCount")]
		public int TravelersCount { get; set; }

		[JsonProperty("FormRoomCount")]
		public int FormRoomCount { get; set; }

        [JsonProperty("FormIdLocationAirport")]
        public int? FormIdLocationAirport { get; set; }

        [JsonProperty("FormIdLocationCity")]
        public int? FormIdLocationCity { get; set; }

		#endregion
	}
}
