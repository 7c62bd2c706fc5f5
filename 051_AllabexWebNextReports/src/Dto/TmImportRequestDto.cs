using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу Import контроллера TmDataController
    /// </summary>
    public class TmImportRequestDto : TmDownloadRequestDto
    {
        /// <summary>
        /// Операция
        /// </summary>
        [JsonProperty("operation")]
        public string Operation { get; set; }

        /// <summary>
        /// Тип файлов для операции
        /// </summary>
        [JsonProperty("accept")]
        public string Accept { get; set; }
    }
}
