/*
 * JSON shapes for batch report signing: a request listing links, a result with HTML and file
 * GUIDs, and a zip download request by GUIDs.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

public class ReportSignBatchSaveWithSignDto
{
    [JsonProperty("htmlResult")]
    public HtmlResult? HtmlResult { get; set; }

    /// <summary>
    /// Unlike the nullable properties, this is a field that starts as an empty list.
    /// </summary>
    [JsonProperty("guids")]
    public List<System.Guid> Guids = new List<System.Guid>();
}

public class ReportSignBatchSaveWithSignRequestDto
{
    [JsonProperty("links")]
    public List<string>? Links { get; set; }
}

public class ReportSignDownloadBatchZipRequestDto
{
    [JsonProperty("fileGuids")]
    public List<System.Guid>? FileGuids { get; set; }
}
