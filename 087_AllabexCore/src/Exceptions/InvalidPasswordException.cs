/*
 * Reports a refused password as a plain Exception, not a SoftException, so ExceptionInfo marks it
 * a warning only when its inner chain holds one.
 */
using System;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// The database refused the user's password.
    /// </summary>
    [Serializable]
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the cause as InnerException, so AllExceptions and FormatExceptionDetails list it
        /// after this exception.
        /// </summary>
        public InvalidPasswordException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
