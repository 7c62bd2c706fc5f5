using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary>
/// DTO записи функции getSqueryFile
/// </summary>
public class ReportSignGetSqueryFileRequestDto
{
    /// <summary>
    /// Maps the JSON key objCode onto ObjCode.
    /// </summary>
    [JsonProperty("objCode")]
    public string ObjCode { get; set; }
}
