using System;
using Allabex.Core.Data;
using Allabex.Core.Serialization;
using Allabex.Core.Serialization.Json;

namespace Allabex.SMEV.DomainObjects.Data
{
    /// <summary>
    /// A single value returned by an adapter command. A DataSet or DataTable value is set to
    /// serialize in the binary format.
    /// </summary>
    [Serializable]
    [JsonSerializable]
    public class ObjectResult<T> : IDomainObject
    {
        public ObjectResult()
        {
        }

        public ObjectResult(T value)
        {
            Value = value;
            value?.SetBinarySerializationFormat();
        }

        public T Value { get; set; }

        public static implicit operator T(ObjectResult<T> result)
        {
            return result.Value;
        }

        public static implicit operator ObjectResult<T>(T value)
        {
            return new ObjectResult<T>(value);
        }
    }
}
