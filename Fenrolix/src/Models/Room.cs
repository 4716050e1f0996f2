/*
 * Lists of travelers for one room, read from and written to JSON under the keys child, adult,
 * senior and infant. The constructor creates all four lists empty, so code can add to a new room
 * without null checks. A JSON null for any key still replaces its list with null, and the type
 * doesn't define what each int entry means.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Fenrolix.Models
{
    public class Room
    {
        public Room()
        {
            Adult = new List<int>();
            Child = new List<int>();
            Infant = new List<int>();
            Senior = new List<int>();
        }

        [JsonProperty("child")]
        public List<int> Child { get; set; }

        [JsonProperty("adult")]
        public List<int> Adult { get; set; }

        [JsonProperty("senior")]
        public List<int> Senior { get; set; }

        [JsonProperty("infant")]
        public List<int> Infant { get; set; }
    }
}
