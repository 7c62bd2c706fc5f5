using Newtonsoft.Json;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto.BPMNReport
{
    /// <summary>
    /// Route contents as untyped key/value maps, so values keep whatever types the JSON
    /// deserializer produced.
    /// </summary>
    public class BpmnRouteDataDto
    {
        /// <summary>
        /// Массив элементов
        /// </summary>
        [JsonProperty("elementsArray")]
        public List<Dictionary<string, object>> Elements { get; set; }

        /// <summary>
        /// Массив состояний
        /// </summary>
        [JsonProperty("statesArray")]
        public List<Dictionary<string, object>> States { get; set; }

        /// <summary>
        /// Массив действий
        /// </summary>
        [JsonProperty("actionsArray")]
        public List<Dictionary<string, object>> Actions { get; set; }

        /// <summary>
        /// Массив связей
        /// </summary>
        [JsonProperty("connectionsArray")]
        public List<Dictionary<string, object>> Connections { get; set; }

        /// <summary>
        /// Массив связей статусов
        /// </summary>
        [JsonProperty("statConnectionsArray")]
        public List<Dictionary<string, object>> StatConnections { get; set; }

        /// <summary>
        /// Массив исполнителей
        /// </summary>
        [JsonProperty("performersArray")]
        public List<Dictionary<string, object>> Performers { get; set; }

        /// <summary>
        /// Массив календарей
        /// </summary>
        [JsonProperty("shedulesArray")]
        public List<Dictionary<string, object>> Schedules { get; set; }

        /// <summary>
        /// Массив условий
        /// </summary>
        [JsonProperty("conditionsArray")]
        public List<Dictionary<string, object>> Conditions { get; set; }
    }
}
