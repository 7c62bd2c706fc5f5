using System.Data;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на загрузку данных для адаптера диалога расщепления
    /// </summary>
    public class DispenseLoadDataRequestDto:DispenseKeyDto
    {
        /// <summary>
        /// Загружаемые данные
        /// </summary>
        [JsonProperty("data")]
        public DataSet Data { get; set; }
        /// <summary>
        /// Псевдонимы таблицы
        /// </summary>
        [JsonProperty("tableAliases")]
        public string TableAliases { get; set; }
        /// <summary>
        /// Метод связивания
        /// </summary>
        [JsonProperty("bindModes")]
        public string BindModes { get; set; }
        
    }
}
