/*
 * Derives from Exception with the usual four constructors, so it can be raised with a default
 * message, custom text, a wrapped cause, or rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.SMU.DomainObjects.Exceptions
{
    /// <summary>
    /// Исключение, которое выбрасывается, когда не найден ранее отправленный запрос.
    /// </summary>
    [Serializable]
    public class LastRequestNotFoundException : Exception
    {
        #region Конструкторы
        /// <summary>
        /// Without arguments, the message is a fixed Russian sentence.
        /// </summary>
        public LastRequestNotFoundException()
            : base("Не найден ранее отправленный запрос.") { }

        public LastRequestNotFoundException(string message)
            : base(message) { }

        public LastRequestNotFoundException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// Serialization calls this constructor because of the Serializable attribute; it only
        /// passes the stored data to the base class.
        /// </summary>
        protected LastRequestNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion
    }
}
