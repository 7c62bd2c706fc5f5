using System;
using System.Net;

namespace Allabex.Core.Exceptions
{
    /// <summary>
    /// An error answer of a web server: its HTTP status and message.
    /// </summary>
    public class WebException2 : Exception
    {
        public WebException2(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
