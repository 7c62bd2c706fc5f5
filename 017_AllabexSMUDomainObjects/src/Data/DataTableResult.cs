using Allabex.Core.Serialization.Json;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;
using System;
using System.Data;
namespace Allabex.SMU.DomainObjects.Data
{
    /// <summary>
    /// <see cref="DataTable"/> результат запроса
    /// </summary>
    [Serializable]
    [JsonSerializable]
    public class DataTableResult : Core.Data.IDomainObject
    {
        /// <summary>
        /// <see cref="DataTable"/> результат запроса
        /// </summary>
        [JsonConverter(typeof(JsonDataTableConverter))]
        public DataTable Result { get; set; }
        /// <summary>
        /// The parameterless constructor is kept for deserialization; the converter fills Result.
        /// </summary>
        public DataTableResult() { }
        public DataTableResult(DataTable result) { Result = result; }

        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataTable(DataTableResult result)
        {
            return result.Result;
        }
        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataTableResult(DataTable value)
        {
            return new DataTableResult(value);
        }
    }
}
