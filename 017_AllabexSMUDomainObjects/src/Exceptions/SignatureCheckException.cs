/*
 * Exception for an electronic signature that failed its check; the parameterless constructor
 * supplies a default message, and the protected constructor rebuilds the exception from serialized
 * data.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.SMU.DomainObjects.Exceptions
{
    /// <summary>
    /// Подпись не пройдена
    /// </summary>
    [Serializable]
    public class SignatureCheckException : Exception
    {
        public SignatureCheckException() : base("Электронная подпись не прошла проверку.") { }
        public SignatureCheckException(string message) : base(message) { }

        public SignatureCheckException(string message, Exception innerException) : base(message, innerException) { }

        protected SignatureCheckException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
