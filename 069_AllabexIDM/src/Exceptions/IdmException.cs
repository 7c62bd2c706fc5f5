/*
 * Application exception carrying a message and, optionally, the inner exception that caused it.
 */
using System;

namespace Allabex.IDM.Exceptions
{
    /// <summary>
    /// Ошибки приложения
    /// </summary>
    public class IdmException : Exception
    {
        public IdmException(string text) : base(text)
        {
        }


        public IdmException(string text, Exception innerException) : base(text, innerException)
        {
            
        }
    }
}
