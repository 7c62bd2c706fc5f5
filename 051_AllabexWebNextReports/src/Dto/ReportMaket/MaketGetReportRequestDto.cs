using Allabex.Core.DomainObjects;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

/// <summary> Каллекция параметров запроса для заполнения макета данными</summary>
public class MaketGetReportRequestDto 
{
    /// <summary> Режим работы </summary>
    [JsonProperty("mode")]
    public string Mode { get; set; }

    /// <summary> Объект тематического отбора </summary>
    [JsonProperty("itemsList")]
    public ListValue[] ItemsList { get; set; }
    
    /// <summary> Номер шаблона </summary>
    [JsonProperty("varLink")]
    public int? VarLink { get; set; }
}
