/*
 * Holds package search limits read from JSON, with the same hotel check-in and check-out offsets,
 * per-room adults and children, room count and rating bounds as HotelConfig.
 */
using Newtonsoft.Json;

namespace Fenrolix.Models.SettingsConfig
{
    /// <summary>
    /// Every JsonProperty key matches HotelConfig's key for the same property, so one JSON object
    /// deserializes to equal values in either class. Missing keys leave the property at 0, and no
    /// bound is enforced here.
    /// </summary>
    public class PackageConfig
	{
		[JsonProperty("hotel_check_in_default_offset_from_now")]
		public int HotelCheckInDefaultOffsetFromNow { get; set; }

		[JsonProperty("hotel_check_in_min_offset_from_now")]
		public int HotelCheckInMinOffsetFromNow { get; set; }

		[JsonProperty("hotel_check_in_max_offset_from_now")]
		public int HotelCheckInMaxOffsetFromNow { get; set; }

		[JsonProperty("hotel_check_out_default_offset_from_now")]
		public int HotelCheckOutDefaultOffsetFromNow { get; set; }

		[JsonProperty("hotel_check_out_min_offset_from_now")]
		public int HotelCheckOutMinOffsetFromNow { get; set; }

		[JsonProperty("hotel_check_out_max_offset_from_now")]
		public int HotelCheckOutMaxOffsetFromNow { get; set; }

		/// <summary>
		/// Measured from the check-in date, not from now; the other groups each come as default,
		/// min and max, while this one has only a maximum.
		/// </summary>
		[JsonProperty("hotel_check_out_max_offset_from_check_in")]
		public int HotelCheckOutMaxOffsetFromCheckIn { get; set; }

		[JsonProperty("hotel_default_adults_count_in_one_room")]
		public int HotelDefaultAdultsCountInOneRoom { get; set; }

		[JsonProperty("hotel_min_adults_count_in_one_room")]
		public int HotelMinAdultsCountInOneRoom { get; set; }

		[JsonProperty("hotel_max_adults_count_in_one_room")]
		public int HotelMaxAdultsCountInOneRoom { get; set; }


		[JsonProperty("hotel_default_children_count_in_one_room")]
		public int HotelDefaultChildrenCountInOneRoom { get; set; }

		[JsonProperty("hotel_min_children_count_in_one_room")]
		public int HotelMinChildrenCountInOneRoom { get; set; }

		[JsonProperty("hotel_max_children_count_in_one_room")]
		public int HotelMaxChildrenCountInOneRoom { get; set; }


		[JsonProperty("hotel_default_rooms_count")]
		public int HotelDefaultRoomsCount { get; set; }

		[JsonProperty("hotel_max_rooms_count")]
		public int HotelMaxRoomsCount { get; set; }

		[JsonProperty("hotel_min_rooms_count")]
		public int HotelMinRoomsCount { get; set; }


		[JsonProperty("hotel_default_rating")]
		public int HotelDefaultRating { get; set; }

		[JsonProperty("hotel_max_rating")]
		public int HotelMaxRating { get; set; }

		[JsonProperty("hotel_min_rating")]
		public int HotelMinRating { get; set; }

	}
}
