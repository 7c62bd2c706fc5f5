using System.Data;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Запрос на сохранение структуры расщепления
    /// </summary>
    public class DispenseBreakdownSaveRequestDto : DispenseLoadRequestDto
    {
        /// <summary>
        /// Таблицы расщепления
        /// </summary>
        [JsonProperty("sumTable")]
        public DataSet SumTable { get; set; }
    }
}
