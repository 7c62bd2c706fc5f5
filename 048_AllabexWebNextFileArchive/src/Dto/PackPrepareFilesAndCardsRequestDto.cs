/*
 * Defines request shapes for preparing files and cards from documents, from reports or from a
 * viewer. The pack request holds an isDoc flag beside one documents request and one reports
 * request. Newtonsoft.Json binds every property to the key in its JsonProperty attribute, so
 * renaming a C# property keeps the JSON contract unchanged.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using CoreDO = Allabex.Core.DomainObjects;
namespace Allabex.WebNext.FileArchive.Dto
{
    public class PackPrepareFilesAndCardsRequestDto
    {
        /// <summary>
        /// The JSON key is the short isDoc, not the property name IsDocument.
        /// </summary>
        [JsonProperty("isDoc")]
        public bool IsDocument { get; set; }
        [JsonProperty("documents")]
        public PrepareFilesAndCardsFromDocumentsRequestDto Documents { get; set; }
        [JsonProperty("reports")]
        public PrepareFilesAndCardsFromReportsRequestDto Reports { get; set; }
    }
    public class PrepareFilesAndCardsFromViewerRequestDto
    {
        [JsonProperty("files")]
        public List<CoreDO.EOD.FileInfoCorrBcorr> Files { get; set; }
        [JsonProperty("dateInfo")]
        public List<string> DateInfo { get; set; }
        [JsonProperty("documentName")]
        public string DocumentName { get; set; }
        [JsonProperty("variantName")]
        public string VariantName { get; set; }

    }
    public class PrepareFilesAndCardsFromReportsRequestDto
    {
        [JsonProperty("cache")]
        public string Cache { get; set; }
        [JsonProperty("links")]
        public List<string> Links { get; set; }
    }
    /// <summary>
    /// Besides the file list, this shape carries a name, an object code and a task id, all as
    /// strings.
    /// </summary>
    public class PrepareFilesAndCardsFromDocumentsRequestDto
    {
        [JsonProperty("files")]
        public List<CoreDO.EOD.FileInfoCorrBcorr> Files { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("objCode")]
        public string ObjCode { get; set; }
        [JsonProperty("taskId")]
        public string TaskId { get; set; }
    }
}
