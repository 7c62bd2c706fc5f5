/*
 * Reports a failed API call with its status code, reason phrase and the raw error body text, which
 * is null when that body could not be read.
 */
using System;
using System.Net;

namespace Allabex.SetupSrv.ApiClient.HttpApiClient
{
    public class RequestException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public string ReasonPhrase { get; }
        public string Response { get; }

        /// <summary>
        /// The message includes the address, status and reason but not the response body.
        /// </summary>
        public RequestException(string uri, HttpStatusCode statusCode, string reasonPhrase, string response)
            : base($"Address: {uri}, HttpCode: {statusCode}, ReasonPhrase: {reasonPhrase}")
        {
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            Response = response;
        }
    }
}
