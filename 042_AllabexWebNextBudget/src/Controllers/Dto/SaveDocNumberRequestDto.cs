/*
 * Request body with public fields objectCode and values, each marked for JSON serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto;

public class SaveDocNumberRequestDto
{
    [JsonProperty]
    public string objectCode;
    [JsonProperty]
    public List<string[]> values;
}
