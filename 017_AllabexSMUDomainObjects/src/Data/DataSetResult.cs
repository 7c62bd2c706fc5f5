using Allabex.Core.Serialization.Json;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;
using System;
using System.Data;
namespace Allabex.SMU.DomainObjects.Data
{
    /// <summary>
    /// <see cref="DataSet"/> результат запроса
    /// </summary>
    [Serializable]
    [JsonSerializable]
    public class DataSetResult : Core.Data.IDomainObject
    {
        /// <summary>
        /// <see cref="DataSet"/> результат запроса
        /// </summary>
        [JsonConverter(typeof(JsonDataSetConverter))]
        public DataSet Result { get; set; }
        public DataSetResult() { }
        public DataSetResult(DataSet result) { Result = result; }

        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataSet(DataSetResult result)
        {
            return result.Result;
        }
        /// <summary>
        /// Неявное преобразование, для удобства использования.
        /// </summary>
        public static implicit operator DataSetResult(DataSet value)
        {
            return new DataSetResult(value);
        }
    }
}
