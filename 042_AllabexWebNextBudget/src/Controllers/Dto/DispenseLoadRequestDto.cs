using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на загрузку данных формы расщепления
    /// </summary>
    public class DispenseLoadRequestDto : DispenseKeyDto
    {
        /// <summary>
        /// Ссылка на расщепляемый документ
        /// </summary>
        [JsonProperty("link")]
        public int Link { get; set; }
    }
}
