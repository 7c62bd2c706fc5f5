using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// Исключение, возникающие когда указанный тип хранилища не известен.
    /// </summary>
    [Serializable]
    public class UnknownStorageException : Exception
    {
        /// <summary>
        /// Создает экземпляр класса <see cref="UnknownStorageException"/>.
        /// </summary>
        public UnknownStorageException()
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="UnknownStorageException"/>.
        /// </summary>
        /// <param name="storage">указанный тип хранилища.</param>
        public UnknownStorageException(StorageType storage)
            : base(string.Format("Неизвестный тип хранилища '{0}'.", storage))
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="UnknownStorageException"/>.
        /// </summary>
        /// <param name="info">Информация сериализации.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected UnknownStorageException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
