using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// Исключение, возникающие при проблемах с редиректом и авторизацией на сервисе.
    /// </summary>
    [Serializable]
    public class RedirectServiceException : Exception
    {
        /// <summary>
        /// Создает экземпляр класса <see cref="RedirectServiceException"/>.
        /// </summary>
        public RedirectServiceException()
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="RedirectServiceException"/>.
        /// </summary>
        /// <param name="message">Сообщение с информацией о возникшей исключительной ситуации.</param>
        public RedirectServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="RedirectServiceException"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке, содержащее описание возникшей исключительной ситуации.</param>
        /// <param name="inner">Исключение, ставшее причиной текущего исключения; или пустая ссылка,
        /// если внутреннее исключение не указано.</param>
        public RedirectServiceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Создает экземпляр класса <see cref="RedirectServiceException"/>.
        /// </summary>
        protected RedirectServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
