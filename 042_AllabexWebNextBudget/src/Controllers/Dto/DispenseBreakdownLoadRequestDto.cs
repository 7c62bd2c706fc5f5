/*
 * Adds a variant string, read from JSON key "variant", to the dispense load request.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class DispenseBreakdownLoadRequestDto : DispenseLoadRequestDto
    {
        [JsonProperty("variant")]
        public string Variant { get; set; }
    }
}
