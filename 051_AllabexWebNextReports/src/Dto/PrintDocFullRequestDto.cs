using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Report;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу контроллера PrintController
    /// </summary>
    public class PrintDocFullRequestDto
    {
        /// <summary>
        /// The attributes fix the camelCase JSON names on this class, so renaming a property does
        /// not change what the client sends.
        /// </summary>
        [JsonProperty("sna")]
        public ShablonNameArgs Sna { get; set; }

        /// <summary>
        /// Each entry is a string array, and nothing here checks its length or layout.
        /// </summary>
        [JsonProperty("links")]
        public List<string[]> Links { get; set; }

        [JsonProperty("objDictionary")]
        public SerializableStringDictionary ObjDictionary { get; set; }

        [JsonProperty("docData")]
        public DataSetResult DocData { get; set; }

        /// <summary>
        /// Формат документа
        /// </summary>
        [JsonProperty("format")]
        public string Format { get; set; }

        /// <summary>
        /// Id связи, соответствующей варианту отчета ( TABLE(VARIOUS_DB,REPORT_TEMPLATE_LINK) )
        /// </summary>
        [JsonProperty("linkTemplate")]
        public int? LinkTemplate { get; set; }

        /// <summary>
        /// Словарь параметров печати
        /// </summary>
        [JsonProperty("printAllParams")]
        public PrintAllParams PrintAllParams { get; set; }

        /// <summary>
        /// The nullable flags here stay null when not sent, so a handler can tell "not sent" from
        /// false. Polling is not nullable and binds as false when absent.
        /// </summary>
        [JsonProperty("saveReport")]
        public bool? SaveReport { get; set; }

        [JsonProperty("printAttr")]
        public string PrintAttr { get; set; }

        /// <summary>
        /// Options for the generated report task. Those options are also nullable and stay null
        /// when the client leaves them out.
        /// </summary>
        [JsonProperty("reportTaskParameters")]
        public ReportTaskParametersDto ReportTaskParameters { get; set; }

        /// <summary>
        /// Печатать входящие документы
        /// </summary>
        [JsonProperty("printIncomeDocs")]
        public bool? PrintIncomeDocs { get; set; }

        /// <summary>
        /// Разрешить печать без данных
        /// </summary>
        /// <remarks>
        /// Если false, то КЗ не выполнится и не будет печати
        /// </remarks>
        [JsonProperty("allowPrintWithoutData")]
        public bool? AllowPrintWithoutData { get; set; }

        /// <summary>
        /// Необходимо ли ожидать окончания печати
        /// </summary>
        [JsonProperty("polling")]
        public bool Polling { get; set; }

        /// <summary>
        /// Тип объекта отчета (динамический/графический)
        /// </summary>
        [JsonProperty("reportObjectUser")]
        public ReportObjectUser ReportObjectUser { get; set; }
    }
}
