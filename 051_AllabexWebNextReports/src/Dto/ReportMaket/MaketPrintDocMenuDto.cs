using Allabex.Core.Collections;
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments.ExecSqueryParams;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto.ReportMaket;

/// <summary> Каллекция параметров запроса получения списка папок в дереве объектов для печати отчетов </summary>
public class MaketPrintDocMenuDto
{
    /// <summary> Код макета </summary>
    [JsonProperty("code")]
    public string Code { get; set; }

    /// <summary> Ссылка на данные </summary>
    [JsonProperty("link")]
    public string Link { get; set; }

    /// <summary> Ссылка объекта </summary>
    [JsonProperty("objLink")]
    public string ObjLink { get; set; }

    /// <summary> Словарь объекта с данными </summary>
    [JsonProperty("objDictionary")]
    public SerializableStringDictionary ObjDictionary { get; set; }

    /// <summary> Menu print document </summary>
    [JsonProperty("printDocMenu")]
    public PrintDocMenuEnum PrintDocMenu { get; set; }
}
