/*
 * Request to open a print result file; with Newtonsoft.Json all three keys must appear in the
 * JSON, and resultData and taskId must also be non-null.
 */
using Allabex.Reports.Core.Enums;
using Newtonsoft.Json;
using System;

namespace Allabex.WebNext.Reports.Dto.PrintWorker
{
    public class OpenFileRequestDto
    {
        /// <example>PDF</example>
        [JsonProperty(PropertyName = "viewer", Required = Required.AllowNull)]
        public Viewer Viewer { get; set; } = Viewer.PDFJS;

        [JsonProperty(PropertyName = "resultData", Required = Required.Always)]
        public string ResultData { get; set; }

        [JsonProperty(PropertyName = "taskId", Required = Required.Always)]
        public Guid TaskId { get; set; }
    }
}
