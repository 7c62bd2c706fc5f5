using Allabex.Core.DomainObjects;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto;

/// <summary>
/// The open result pairs the edit outcome with the cache key under which the splitting data was
/// stored.
/// </summary>
public class GetOpenResultDto
{
    /// <summary>
    /// Шаблон объекта бюджета
    /// </summary>
    [JsonProperty("deo")]
    public DocumentEditOutcome Deo { get; set; }
    /// <summary>
    /// Ключ полученных данных в кэше 
    /// </summary>
    [JsonProperty("dispenseKey")]
    public string DispenseKey { get; set; }
}
