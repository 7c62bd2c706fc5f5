using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на получение имени шаблона документа
    /// </summary>
    public class GetDocumentTemplateNameRequestDto
    {
        /// <summary>
        /// Ссылка документа
        /// </summary>
        [JsonProperty("link")]
        public string Link { get; set; }
    }
}
