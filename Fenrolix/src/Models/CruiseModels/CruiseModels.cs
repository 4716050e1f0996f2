using Newtonsoft.Json;

namespace Fenrolix.Models.CruiseModels
{
    /// <summary>
    /// The cruise settings lists' items: an id sent in the search and a title shown in the form.
    /// </summary>
    public class CruiseItem
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }

    public class CruiseDestination : CruiseItem
    {
    }

    public class CruiseLength : CruiseItem
    {
    }

    public class CruiseDepartureMonth : CruiseItem
    {
    }

    public class CruiseLine : CruiseItem
    {
    }

    public class CruiseShip : CruiseItem
    {
    }

    public class CruiseDeparturePort : CruiseItem
    {
    }
}
