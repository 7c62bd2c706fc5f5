/*
 * Groups an outgoing request's links, data and primary content with its list of responses. It
 * filters that list for responses marked normal and gathers their attachment files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.DomainModels.Smev3
{
    [Serializable]
    [JsonSerializable]
    public class Smev3RequestInfo : ISmev3MessagePrimaryContentFile
    {
        /// <summary>
        /// Ссылка на исходящий запрос.
        /// </summary>
        public int? LinkOutRequest { get; set; }

        /// <summary>
        ///  Первичный документ запрашиваемого ведомства.
        /// </summary>
        public int? LinkInResponse { get; set; }

        public DataSet Data { get; set; }

        public string MessagePrimaryContent { get; set; }

        public string MessagePrimaryContentFile { get; set; }

        public List<Smev3ResponseInfo> Responses { get; set; }

        /// <summary>
        /// Is false both when Responses is null and when no response is marked normal.
        /// </summary>
        public bool HasNormalResponse => Responses?.Any(info => info.IsNormalResponse) == true;

        public List<Smev3ResponseInfo> GetNormalResponses()
        {
            // Returns null when Responses is null, and an empty list when none are normal.
            return Responses?.Where(info => info.IsNormalResponse).ToList();
        }

        public List<string> GetNormalResponsesAttachmentFiles()
        {
            // Flattens the attachment lists of normal responses, skipping any response whose list
            // is null. For example, lists ["a"] and ["b", "c"] give ["a", "b", "c"]. Returns null
            // when Responses is null.
            return Responses?.Where(info => info.IsNormalResponse && info.AttachmentFiles != null)
                .SelectMany(info => info.AttachmentFiles).ToList();
        }

        public Smev3ShowResponse ShowResponse { get; } = new Smev3ShowResponse();
    }
}
