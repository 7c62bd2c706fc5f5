/*
 * Exception for a storage type the code does not recognise; its message embeds the StorageType
 * value, and the protected constructor restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.UploadService
{
    [Serializable]
    public class UnknownStorageException : Exception
    {
        public UnknownStorageException()
        { }

        public UnknownStorageException(StorageType storage)
            : base(string.Format("Неизвестный тип хранилища '{0}'.", storage))
        { }

        protected UnknownStorageException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
