using System;
using System.Runtime.Serialization;

namespace Allabex.UploadService
{
    /// <summary>
    /// Класс описания ошибок при выполнении методов.
    /// </summary>
    [Serializable]
    public class ExecuteMethodException : Exception
    {

        #region Конструкторы

        /// <summary>
        /// Класс описания ошибок при выполнении методов.
        /// </summary>
        public ExecuteMethodException()
        {

        }

        /// <summary>
        /// Класс описания ошибок при выполнении методов.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ExecuteMethodException(string message) : base(message)
        {

        }

        /// <summary>
        /// Класс описания ошибок при выполнении методов.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Описание внутренней ошибки.</param>
        public ExecuteMethodException(string message, Exception innerException) : base(message, innerException)
        {

        }

        /// <summary>
        /// Класс описания ошибок при выполнении методов.
        /// </summary>
        /// <param name="info">Описание.</param>
        /// <param name="context">Контекст.</param>
        protected ExecuteMethodException(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }


        #endregion
    }
}
