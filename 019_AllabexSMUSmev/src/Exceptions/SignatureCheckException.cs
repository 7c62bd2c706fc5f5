/*
 * Defines the exception raised when an electronic signature fails verification. It offers the
 * usual four Exception constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.SMU.Smev.Exceptions
{
    [Serializable]
    public class SignatureCheckException : Exception
    {
        #region Constructors

        /// <summary>
        /// The parameterless form supplies a fixed Russian default message saying that the
        /// electronic signature did not pass verification.
        /// </summary>
        public SignatureCheckException()
            : base("Электронная подпись не прошла проверку.")
        {
        }

        public SignatureCheckException(string message) : base(message)
        {
        }

        public SignatureCheckException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Together with the Serializable attribute, this lets the exception be rebuilt from
        /// serialized data.
        /// </summary>
        protected SignatureCheckException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion
    }
}
