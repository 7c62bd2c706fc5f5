/*
 * Request describing a list to print: a code, a title, MKS.Spreadsheet PrintColumn definitions and
 * an isSummary flag. It inherits from no other request type.
 */
using Newtonsoft.Json;using System.Collections.Generic;using MKS.Spreadsheet;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TmListAlternativeRequestDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("columns")]
        public List<PrintColumn> Columns { get; set; }

        [JsonProperty("isSummary")]
        public bool IsSummary { get; set; }
    }
}
