/*
 * Holds a car rental form's values as a JSON-serializable state, with each property bound to a
 * Newtonsoft JsonProperty key equal to its own name. Pick-up and drop-off mirror each other: each
 * has a typed text, a formatted autofill text, and nullable airport and city ids. Dates are
 * DateTime values, while the times of day are plain strings. The extras are booleans. The class
 * has no logic, so it does not check that any of these fields agree.
 */
using System;
using Newtonsoft.Json;

namespace Fenrolix.FormStates
{
	public class FormCarViewModelState : BaseFormModelState
	{
		[JsonProperty("FormPickUp")]
		public string FormPickUp { get; set; }

		[JsonProperty("FormPickUpAutoFilledFormatted")]
		public string FormPickUpAutoFilledFormatted { get; set; }

		[JsonProperty("FormIdPickUpAirport")]
		public int? FormIdPickUpAirport { get; set; }

		[JsonProperty("FormIdPickUpCity")]
		public int? FormIdPickUpCity { get; set; }

		[JsonProperty("FormDropOff")]
		public string FormDropOff { get; set; }

		[JsonProperty("FormDropOffAutoFilledFormatted")]
		public string FormDropOffAutoFilledFormatted { get; set; }

		[JsonProperty("FormIdDropOffAirport")]
		public int? FormIdDropOffAirport { get; set; }

		[JsonProperty("FormIdDropOffCity")]
		public int? FormIdDropOffCity { get; set; }

		/// <summary>
		/// Not nullable, so when the JSON omits this key the value is DateTime.MinValue; the time
		/// of day lives separately in FormPickUpTime.
		/// </summary>
		[JsonProperty("FormPickUpDate")]
		public DateTime FormPickUpDate { get; set; }

		[JsonProperty("FormPickUpTime")]
		public string FormPickUpTime { get; set; }

		[JsonProperty("FormDropOffDate")]
		public DateTime FormDropOffDate { get; set; }

		[JsonProperty("FormDropOffTime")]
		public string FormDropOffTime { get; set; }

		[JsonProperty("FormCarTypeModels")]
		public string FormCarTypeModels { get; set; }

		/// <summary>
		/// Kept as a string, so no numeric range is enforced on it.
		/// </summary>
		[JsonProperty("FormDriversAge")]
		public string FormDriversAge { get; set; }

		[JsonProperty("FormInfantSeat")]
		public bool FormInfantSeat { get; set; }

		[JsonProperty("FormChildSeat")]
		public bool FormChildSeat { get; set; }

		[JsonProperty("FormSkiRack")]
		public bool FormSkiRack { get; set; }

		[JsonProperty("FormSnowChains")]
		public bool FormSnowChains { get; set; }

		[JsonProperty("FormNavigationSystem")]
		public bool FormNavigationSystem { get; set; }

		[JsonProperty("FormReturnToDiffLocation")]
		public bool FormReturnToDiffLocation { get; set; }
	}
}
