using System;

namespace Allabex.UploadService.Client
{
    /// <summary>
    /// A failed request to the upload service: its message holds the status line, the request
    /// ("Request: ..."), the HTTP status and the page the server answered with, one to a line.
    /// </summary>
    [Serializable]
    public class HttpException : Exception
    {
        public HttpException(string message)
            : base(message)
        { }
    }
}
