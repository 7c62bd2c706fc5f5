/*
 * Wraps a DataSet as a serializable domain object that a dataset converter turns into JSON;
 * SetBinarySerializationFormat is applied when the DataSet is wrapped and again before runtime
 * serialization.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Allabex.Core.Data;
using Allabex.Core.Serialization;
using Allabex.Core.Serialization.Json;
using Allabex.Json.Converters.Dataset;
using Newtonsoft.Json;

namespace Allabex.SMEV.DomainObjects.Data {
	[Serializable]
	[JsonSerializable]
	public class DataResult : IDomainObject {
		[JsonConverter(typeof(JsonDataSetConverter))]
		public DataSet Result { get; set; }

		public DataResult() {
		}

		public DataResult(DataSet result) {
			Result = result;
			Result?.SetBinarySerializationFormat();
		}

		[OnSerializing]
		internal void OnSerializing(StreamingContext context) {
			// This repeats the constructor's call because the Result setter can replace the
			// DataSet after construction.
			Result?.SetBinarySerializationFormat();
		}

		public static implicit operator DataSet(DataResult result) {
			return result.Result;
		}

		public static implicit operator DataResult(DataSet value) {
			return new DataResult(value);
		}
	}
}
