/*
 * Exception for a failed consumer, optionally carrying an error identifier that only the
 * two-string constructor sets.
 */
using System;

namespace Allabex.MQ.RabbitMQ.Exceptions
{
    public sealed class ConsumerFailedException : Exception
    {
        /// <summary>
        /// Settable after construction, and left null by the message-only and inner-exception
        /// constructors.
        /// </summary>
        public string ErrorId { get; set; }

        public ConsumerFailedException(string message) : base(message)
        {
        }
        public ConsumerFailedException(string message, string errorId) : base(message)
        {
            ErrorId = errorId;
        }

        public ConsumerFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
