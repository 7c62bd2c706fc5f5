using System.Collections.Generic;
using System.Text.Json.Serialization;
using Allabex.WebNext.GZ.Models.GridImport;

namespace Allabex.WebNext.GZ.Dto.Request
{
    /// <summary>
    /// Запрос на «простой» Excel-экспорт таблицы.
    /// Содержит описание и данные: 
    ///  - Table: таблица (Headers)
    ///  - Data: список строк (каждая строка – словарь значений)
    /// </summary>
    public class GridSimpleExportRequestDto
    {
        /// <summary>
        /// Fixed JSON names, independent of the serializer's naming policy.
        /// </summary>
        [JsonPropertyName("table")]
        public ExportTable Table { get; set; }

        /// <summary>
        /// Defaults to an empty list, so a request without "data" gives no rows rather than null.
        /// </summary>
        [JsonPropertyName("data")]
        public List<Dictionary<string, object>> Data { get; set; } = new();
    }
}
