using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// The folder and the file name arrive as separate strings, under the keys dir and name.
    /// </summary>
    public class TmOpenUploadRequestDto
    {
        /// <summary>
        /// Папка для открытия
        /// </summary>
        [JsonProperty("dir")]
        public string Dir { get; set; }

        /// <summary>
        /// Имя файла для открытия
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
