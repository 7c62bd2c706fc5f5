using System;

namespace Allabex.Webservice.Client
{
    /// <summary>
    /// A call to a service failed: it could not be reached or it answered with an error status.
    /// </summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message)
        {
        }

        public ConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
