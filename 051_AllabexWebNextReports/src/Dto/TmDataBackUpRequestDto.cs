using MKS.Spreadsheet;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Dto
{
    /// <summary>
    /// Модель запроса к методу DataBackUp контроллера TmDataController
    /// </summary>
    public class TmDataBackUpRequestDto
    {
        /// <summary>
        /// Наименование листа сервиса "$$datavar"
        /// </summary>
        [JsonProperty("address")]
        public string Address {get; set;}

        /// <summary>
        /// Печатная форма
        /// </summary>
        [JsonProperty("book")]
        public Workbook Book {get; set;}
    }
}
