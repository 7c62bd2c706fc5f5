using Allabex.Core.Serialization.Json;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;
using System;
using System.Data;
namespace Allabex.SMU.DomainObjects.Data
{
    /// <summary>
    /// <see cref="DataRow"/> результат запроса
    /// </summary>
    [Serializable]
    [JsonSerializable]
    public class DataRowResult : Core.Data.IDomainObject
    {
        /// <summary>
        /// <see cref="DataRow"/> результат запроса
        /// </summary>
        [JsonConverter(typeof(JsonDataRowConverter))]
        public DataRow Result { get; set; }
        public DataRowResult() { }
        public DataRowResult(DataRow result) { Result = result; }

        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataRow(DataRowResult result)
        {
            return result.Result;
        }
        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataRowResult(DataRow value)
        {
            return new DataRowResult(value);
        }
    }
}
