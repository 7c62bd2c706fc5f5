using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Класс для идентификации сессии Document Exchange Web Service
    /// </summary>
    public class DxSessionRequestDto
    {
        /// <summary>
        /// Bound from the lowercase "dxwsid" key, so renaming the property leaves the wire name
        /// unchanged.
        /// </summary>
        [JsonProperty("dxwsid")]
        public string Dxwsid { get; set; } // параметр идентификации сессии DX
    }
}
