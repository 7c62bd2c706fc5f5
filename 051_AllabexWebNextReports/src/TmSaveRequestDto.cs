/*
 * Save request sending three separate lists (codes, names and systems) together with an
 * OperationType and an isPostgre flag, all bound from camel-case JSON keys.
 */
using Allabex.Reports.DomainModels.TemplateManagerModel;
using Allabex.WebNext.Reports;      using Allabex.WebNext.Core;using Newtonsoft.Json;using System.Collections.Generic;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmSaveRequestDto
    {
        /// <summary>
        /// The three lists are independent here: this type links none of their counts or orders, so
        /// any code pairing them by index has to do that itself.
        /// </summary>
        [JsonProperty("codes")]
        public List<string> Codes { get; set; }

        [JsonProperty("names")]
        public List<string> Names { get; set; }

        [JsonProperty("systems")]
        public List<int> Systems { get; set; }

        [JsonProperty("operationType")]
        public OperationType OperationType { get; set; }

        /// <summary>
        /// A bool, so it reads false when the JSON leaves out isPostgre.
        /// </summary>
        [JsonProperty("isPostgre")]
        public bool IsPostgre { get; set; }
    }
}
