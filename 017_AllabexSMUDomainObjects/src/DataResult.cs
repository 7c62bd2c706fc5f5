using System;
using System.Data;
using Allabex.Core.Serialization;

namespace Allabex.SMU.DomainObjects
{
	/// <summary>
	/// Представляет набор данных, с которым ассоциирован результат действия,
	/// зачастую этот набор данных является выводным аргументом метода
	/// </summary>
	[Serializable]
	public class DataResult : BaseResult
	{
		public DataSet Data { get; private set; }

		public DataResult()
		{
		}

		public DataResult(Exception exception) : base(exception)
		{
		}

		/// <summary>
		/// A null data set is stored as is; otherwise its serialization format is set to binary.
		/// </summary>
		public DataResult(DataSet dataSet)
		{
			Data = dataSet;
			var data = Data;
			if (data == null)
			{
				return;
			}
			Serializer.SetBinarySerializationFormat(data);
		}

		public static implicit operator DataResult(DataSet data)
		{
			return new DataResult(data);
		}

		public static implicit operator DataResult(Exception exception)
		{
			return new DataResult(exception);
		}

		/// <summary>
		/// A null result throws here.
		/// </summary>
		public static implicit operator DataSet(DataResult result)
		{
			return result.Data;
		}
	}
}
