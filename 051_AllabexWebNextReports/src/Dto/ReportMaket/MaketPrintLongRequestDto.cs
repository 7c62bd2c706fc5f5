/*
 * Request body for printing by layout, bound to camelCase JSON keys. It carries the outcome
 * settings or a flag to load them from the database, plus document links, object code, datasets, a
 * template, a template link and uploaded files. Nullable Preview, IsList and LinkTemplate let an
 * absent value be told apart from false or zero, while LoadOutcome and Polling default to false.
 */
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;

namespace Allabex.WebNext.Reports.Dto.ReportMaket
{
    public class MaketPrintLongRequestDto
    {
        /// <summary>
        /// Для отчета "Список документов по произвольному запросу"
        /// </summary>
        [JsonProperty("files")]
        public List<QqFileDto> Files { get; set; }

        [JsonProperty("outcome")]
        public MaketSettingsOutcome Outcome { get; set; }

        /// <summary>
        /// Загрузить параметры вывода из базы
        /// </summary>
        [JsonProperty("loadOutcome")]
        public bool LoadOutcome { get; set; } = false;

        [JsonProperty("docLinks")]
        public List<string> DocLinks { get; set; }

        [JsonProperty("objCode")]
        public string ObjCode { get; set; }

        [JsonProperty("datasets")]
        public List<DataSet> Datasets { get; set; }

        [JsonProperty("preview")]
        public bool? Preview { get; set; }

        [JsonProperty("shablon")]
        public string Shablon { get; set; }

        [JsonProperty("isList")]
        public bool? IsList { get; set; }

        [JsonProperty("variousDbItems")]
        public List<VariousDbItem> VariousDbItems { get; set; }

        [JsonProperty("linkTemplate")]
        public int? LinkTemplate { get; set; }

        [JsonProperty("polling")]
        public bool Polling { get; set; }
    }
}
