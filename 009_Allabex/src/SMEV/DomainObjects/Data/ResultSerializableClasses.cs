/*
 * Wraps ADO.NET DataSet, DataTable and DataRow values in IDomainObject classes so they can be
 * returned as results. Each Result property names a JSON converter for its type. EmptyResult
 * serves operations that return nothing. Each wrapper converts implicitly both ways, so code can
 * return a raw DataSet where a DataSetResult is expected and read it back without a cast.
 */
using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Serialization.Json;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;

namespace Allabex.SMEV.DomainObjects.Data
{
    [Serializable]
    [JsonSerializable]
    public class DataSetResult : IDomainObject
    {
        [JsonConverter(typeof(JsonDataSetConverter))]
        public DataSet Result { get; set; }

        public DataSetResult()
        {
        }

        public DataSetResult(DataSet result)
        {
            Result = result;
        }

        /// <summary>
        /// Dereferences the wrapper, so converting a null DataSetResult throws
        /// NullReferenceException rather than yielding null.
        /// </summary>
        public static implicit operator DataSet(DataSetResult result)
        {
            return result.Result;
        }

        /// <summary>
        /// A null DataSet still produces a wrapper, and that wrapper's Result is null.
        /// </summary>
        public static implicit operator DataSetResult(DataSet value)
        {
            return new DataSetResult(value);
        }
    }

    [Serializable]
    [JsonSerializable]
    public class DataTableResult : IDomainObject
    {
        [JsonConverter(typeof(JsonDataTableConverter))]
        public DataTable Result { get; set; }

        public DataTableResult()
        {
        }

        public DataTableResult(DataTable result)
        {
            Result = result;
        }

        public static implicit operator DataTable(DataTableResult result)
        {
            return result.Result;
        }

        public static implicit operator DataTableResult(DataTable value)
        {
            return new DataTableResult(value);
        }
    }

    [Serializable]
    [JsonSerializable]
    public class DataRowResult : IDomainObject
    {
        [JsonConverter(typeof(JsonDataRowConverter))]
        public DataRow Result { get; set; }

        public DataRowResult()
        {
        }

        public DataRowResult(DataRow result)
        {
            Result = result;
        }

        public static implicit operator DataRow(DataRowResult result)
        {
            return result.Result;
        }

        public static implicit operator DataRowResult(DataRow value)
        {
            return new DataRowResult(value);
        }
    }

    [Serializable]
    [JsonSerializable]
    public sealed class EmptyResult : IDomainObject
    {
        /// <summary>
        /// One shared instance, kept out of both binary and JSON serialization. The class has no
        /// instance data, so every empty result carries the same content.
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        public static readonly EmptyResult Result = new EmptyResult();
    }
}
