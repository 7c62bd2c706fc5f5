/*
 * Exception for an unrecognized storage type. Its message embeds the StorageType value, and the
 * protected constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.UpdateService
{
	[Serializable]
	public class UnknownStorageException : Exception
	{
		public UnknownStorageException() { }

		public UnknownStorageException(StorageType storage)
			: base(string.Format("Неизвестный тип хранилища '{0}'.", storage))
		{
		}

		protected UnknownStorageException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
