/*
 * Result shape with fixed Newtonsoft keys for a string-to-string file map, a message and a status.
 * Protocol has no attribute, so it serializes under its own name.
 */
using System.Collections.Generic;
using Allabex.Reports.Core;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainObjects.ReportManager;
using Newtonsoft.Json;

namespace Allabex.WebNext.GZ.Models
{
    public class DocumentationGeneratorOutcome
    {
        [JsonProperty("files")]
        public Dictionary<string, string> Files;

        [JsonProperty("message")]
        public string Message;

        [JsonProperty("status")]
        public GenerateStatusEnum Status;

        public Protocol Protocol;
    }
}
