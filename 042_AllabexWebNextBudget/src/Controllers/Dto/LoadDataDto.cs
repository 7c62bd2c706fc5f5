using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    /// <summary>
    /// Структура возвращаемых данных
    /// </summary>
    public class LoadDataDto
    {
        /// <summary>
        /// Таблица данных
        /// </summary>
        [JsonProperty("table")]
        public DataTable Table { get; set; }
        /// <summary>
        /// Ссылки БС на которые пользователь не имеет прав записи
        /// </summary>
        [JsonProperty("lockLinks")]
        public List<int> LockLinks { get; set; }
    }
}
