using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Ключ данных расщепления в кэше
    /// </summary>
    public class DispenseKeyDto
    {
        /// <summary>
        /// Ключ полученных данных в кэше
        /// </summary>
        [JsonProperty("dispenseKey")]
        public string DispenseKey { get; set; }
    }
}
