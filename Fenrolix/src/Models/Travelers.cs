/*
 * Groups a JSON list of TravelerType entries under a type id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fenrolix.Models
{
    public class Travelers
	{
		[JsonProperty("type")]
		public int TypeId { get; set; }

		[JsonProperty("list")]
		public List<TravelerType> TravelersList { get; set; }

	}
}
