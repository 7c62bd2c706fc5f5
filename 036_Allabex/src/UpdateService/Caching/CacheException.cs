using System;
using System.Runtime.Serialization;

namespace Allabex.UpdateService.Caching
{
    /// <summary>
    /// Содержит сведения об исключениях, связанных с ошибками кэша.
    /// </summary>
    [Serializable]
    public class CacheException : Exception
    {
        /// <summary>
        /// Создает экземпляр класса <see cref="CacheException"/>.
        /// </summary>
        public CacheException()
        { }

        /// <summary>
        /// Создает экземпляр класса <see cref="CacheException"/>.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
		public CacheException(string message): base(message)
        { }

        /// <summary>
        /// Создает экземпляр класса <see cref="CacheException"/>.
        /// </summary>
        /// <param name="message">Сообщение, описывающее ошибку.</param>
        /// <param name="inner">Объект исключения, из которого создается текущее исключение.</param>
        public CacheException(string message, Exception inner) : base(message, inner)
        { }

        /// <summary>
        /// Создает экземпляр класса <see cref="CacheException"/>.
        /// </summary>
        /// <param name="info">Данные, необходимые для сериализации или десериализации объекта.</param>
        /// <param name="context">Контекст, описывающий источник или назначение потока данных.</param>
        /// <exception cref="ArgumentNullException">
        /// The info parameter is null.
        /// </exception>
        protected CacheException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
