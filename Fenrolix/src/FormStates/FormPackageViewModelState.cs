/*
 * Holds the stored values of a package search form as JSON-serializable state, extending
 * BaseFormModelState. Each property is bound by JsonProperty to a key equal to its own name
 * through nameof, so renaming a property also renames its JSON key, and JSON already stored under
 * the old key will no longer fill it. Origin and destination each keep the typed text, an
 * auto-filled formatted text and optional airport and city ids. Hotel and flight each keep adult,
 * children and total traveler counts plus a list of traveler types.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrolix.Models;

namespace Fenrolix.FormStates
{
    public class FormPackageViewModelState : BaseFormModelState
    {
        [JsonProperty(nameof(FormPackageType))]
        public int FormPackageType { get; set; }

        [JsonProperty(nameof(FormOrigin))]
        public string FormOrigin { get; set; }

        [JsonProperty(nameof(FormOriginAutoFilledFormatted))]
        public string FormOriginAutoFilledFormatted { get; set; }

        /// <summary>
        /// Nullable, so an absent or null JSON value leaves null instead of zero.
        /// </summary>
        [JsonProperty(nameof(FormIdOriginAirport))]
        public int? FormIdOriginAirport { get; set; }

        [JsonProperty(nameof(FormIdOriginCity))]
        public int? FormIdOriginCity { get; set; }

        [JsonProperty(nameof(FormDestination))]
        public string FormDestination { get; set; }

        [JsonProperty(nameof(FormDestinationAutoFilledFormatted))]
        public string FormDestinationAutoFilledFormatted { get; set; }

        [JsonProperty(nameof(FormIdDestinationAirport))]
        public int? FormIdDestinationAirport { get; set; }

        [JsonProperty(nameof(FormIdDestinationCity))]
        public int? FormIdDestinationCity { get; set; }

        /// <summary>
        /// A plain DateTime, so a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty(nameof(FormDepartureDate))]
        public DateTime FormDepartureDate { get; set; }

        [JsonProperty(nameof(FormReturnDate))]
        public DateTime FormReturnDate { get; set; }

        [JsonProperty(nameof(FormClassOfService))]
        public string FormClassOfService { get; set; }

        [JsonProperty(nameof(FormHotelAdultCount))]
        public int FormHotelAdultCount { get; set; }

        [JsonProperty(nameof(FormHotelChildrenCount))]
        public int FormHotelChildrenCount { get; set; }

        [JsonProperty(nameof(FormFlightAdultCount))]
        public int FormFlightAdultCount { get; set; }

        [JsonProperty(nameof(FormFlightChildrenCount))]
        public int FormFlightChildrenCount { get; set; }

        /// <summary>
        /// Lists missing from the JSON stay null, not empty.
        /// </summary>
        [JsonProperty(nameof(FormHotelTravelersTypes))]
        public List<TravelerType> FormHotelTravelersTypes { get; set; }

        [JsonProperty(nameof(FormFlightTravelersTypes))]
        public List<TravelerType> FormFlightTravelersTypes { get; set; }

        [JsonProperty(nameof(HotelTravelersCount))]
        public int HotelTravelersCount { get; set; }

        [JsonProperty(nameof(FlightTravelersCount))]
        public int FlightTravelersCount { get; set; }

        [JsonProperty(nameof(FormRoomCount))]
        public int FormRoomCount { get; set; }

        [JsonProperty(nameof(FormDriversAge))]
        public string FormDriversAge { get; set; }

        [JsonProperty(nameof(FormCarTypeModels))]
        public string FormCarTypeModels { get; set; }
    }
}
