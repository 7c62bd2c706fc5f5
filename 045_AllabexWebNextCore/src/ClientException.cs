/*
 * Serializable exception derived from ExternalException whose constructors are all protected, so
 * it is created only through derived types; one overload passes an integer error code to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.WebNext.Core
{
    [Serializable]
    public class ClientException : ExternalException
    {
        protected ClientException()
        {
        }

        protected ClientException(string message) : base(message)
        { 
        }
        
        protected ClientException(string message, Exception innerException) : base(message, innerException)
        {
        }
        
        protected ClientException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }
}
