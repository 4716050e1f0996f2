/*
 * Turns a list of TravelerType entries into per-type age lists on Ages; Rooms is a separate JSON
 * list of Room objects that this code does not touch.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Fenrolix.Models
{
    public class RoomTravelers
    {
        [JsonProperty("ages")]
        public Room Ages { get; set; }

        [JsonProperty("rooms")]
        public List<Room> Rooms { get; set; }
        
        public void InitAges(List<TravelerType> travellersTypes)
        {
            if (travellersTypes == null)
            {
                return;
            }
            // Null input returns early and keeps the old Ages; otherwise a fresh Room replaces it,
            // and a later adult, senior or infant entry overwrites the earlier list rather than
            // appending (Count 3 gives [18, 18, 18]).
            Ages = new Room();
            foreach (var travelerType in travellersTypes)
            {
                if (travelerType.IsAdult)
                {
                    Ages.Adult = Enumerable.Repeat(18, travelerType.Count).ToList();
                }
                else if (travelerType.IsSenior)
                {
                    Ages.Senior = Enumerable.Repeat(65, travelerType.Count).ToList();
                }
                else if (travelerType.IsInfant)
                {
                    Ages.Infant = Enumerable.Repeat(1, travelerType.Count).ToList();
                }
                else if (travelerType.IsChildAges)
                {
                    // Here Count is added as an age value: 1 goes to Infant, 7 to Child.
                    if (travelerType.Count <= 1)
                    {
                        Ages.Infant.Add(travelerType.Count);
                    }
                    else
                    {
                        Ages.Child.Add(travelerType.Count);
                    }
                }
            }
        }
    }
}
