/*
 * Holds a cruise search form's choices for JSON round-tripping through Newtonsoft, mostly as
 * strings, plus an over-55 flag and a list of day strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Fenrolix.FormStates
{
    public class FormCruiseViewModelState : BaseFormModelState
    {
        #region Cruise properties

        [JsonProperty("FormCruiseDestination")]
        public string FormCruiseDestination { get; set; }

        [JsonProperty("FormCruiseLength")]
        public string FormCruiseLength { get; set; }

        [JsonProperty("FormCruiseDepartureMonth")]
        public string FormCruiseDepartureMonth { get; set; }

        [JsonProperty("FormCruiseDay")]
        public string FormCruiseDay { get; set; }

        [JsonProperty("FormAnyoneOver55")]
        public bool FormAnyoneOver55 { get; set; }

        [JsonProperty("FormCruiseLine")]
        public string FormCruiseLine { get; set; }

        [JsonProperty("FormCruiseShip")]
        public string FormCruiseShip { get; set; }

        [JsonProperty("FormCruiseDeparturePort")]
        public string FormCruiseDeparturePort { get; set; }

        /// <summary>
        /// Its JSON key lacks the Form prefix that the other keys carry, and the list is null
        /// unless it is set or present in the JSON.
        /// </summary>
        [JsonProperty("CruiseDayList")]
        public List<string> CruiseDayList { get; set; }

        #endregion
    }
}
