using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Результат рендеринга документа
    /// </summary>
    public class RenderDocumentResultDto
    {
        /// <summary>
        /// Количество отрендеренных страниц
        /// </summary>
        [JsonProperty("page")]
        public string Page { get; set; }

        /// <summary>
        /// Отрендеренный файл
        /// </summary>
        [JsonProperty("file")]
        public string File { get; set; }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        [JsonProperty("errorText")]
        public string Error { get; set; }
    }
}
