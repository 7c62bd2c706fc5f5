/*
 * Wraps a method's return value of type T, readable through the Result property only. When T is
 * DataSet or DataTable and the value is not null, Serializer.SetBinarySerializationFormat is
 * applied at construction. Implicit conversions go both ways, and converting a null wrapper to T
 * throws.
 */
using System;
using System.Data;
using Allabex.Core;
using Allabex.Core.Serialization;

namespace Allabex.SMU.DomainObjects
{
	/// <summary>
	/// Представляет некий результат метода
	/// </summary>
	/// <typeparam name="T">Тип возвращаемого значения</typeparam>
	[Serializable]
	public class ObjectResult<T>
	{
		public T Result { get; }

		public ObjectResult()
		{
		}

		public ObjectResult(T result)
		{
			Result = result;
			var type = typeof(T);
			// The test is on the static type T, so a DataSet held through ObjectResult<object> is
			// left unchanged.
			if (type == typeof(DataSet) || type == typeof(DataTable))
			{
				var result2 = Result;
				if (result2 == null)
				{
					return;
				}
				Serializer.SetBinarySerializationFormat(result2);
			}
		}

		public static implicit operator T(ObjectResult<T> result)
		{
			return result.Result;
		}

		public static implicit operator ObjectResult<T>(T value)
		{
			return new ObjectResult<T>(value);
		}
	}
}
