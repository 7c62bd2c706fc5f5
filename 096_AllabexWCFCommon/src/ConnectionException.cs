/*
 * Exception type that ExceptionExtensions.IsConnectionException recognises, anywhere in an
 * inner-exception chain, as a failed connection.
 */
using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// A source (update server, database, folder) could not be reached.
    /// </summary>
    [Serializable]
    public class ConnectionException : Exception
    {
        public ConnectionException()
        {
        }

        public ConnectionException(string message)
            : base(message)
        {
        }

        public ConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the serializable exception be rebuilt when deserialized, as LoadExceptionFrom does
        /// with BinaryFormatter.
        /// </summary>
        protected ConnectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
