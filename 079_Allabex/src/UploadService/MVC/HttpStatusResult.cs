/*
 * Ends a request with a chosen status code and, when given, a text body encoded with
 * ContentEncoding.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// Sets a bare HTTP status code, with optional text written in ContentEncoding, UTF-8 by
    /// default.
    /// </summary>
    public sealed class HttpStatusResult : ActionResult
    {
        /// <summary>
        /// Every constructor leads to the int and text one, so UTF-8 is the default encoding
        /// however the result is built.
        /// </summary>
        public HttpStatusResult(HttpStatusCode statusCode) : this((int)statusCode, null)
        {
        }

        public HttpStatusResult(int statusCode) : this(statusCode, null)
        {
        }

        public HttpStatusResult(HttpStatusCode statusCode, string responseText) : this((int)statusCode, responseText)
        {
        }

        public HttpStatusResult(int statusCode, string responseText)
        {
            StatusCode = statusCode;
            ResponseText = responseText;
            ContentEncoding = Encoding.UTF8;
        }

        public int StatusCode { get; set; }

        public string ResponseText { get; set; }

        /// <summary>
        /// Null keeps the content type the response already has.
        /// </summary>
        public string ContentType { get; set; }

        public Encoding ContentEncoding { get; set; }

        public override async Task ExecuteResultAsync(ActionContext context)
        {
            var response = context.HttpContext.Response;
            response.StatusCode = StatusCode;
            if (ContentType != null)
                response.ContentType = ContentType;
            // Null or empty text writes no body and leaves only the status code, for example a
            // bare 401.
            if (!String.IsNullOrEmpty(ResponseText))
            {
                // The encoding is read at execution time, so a ContentEncoding set after
                // construction still applies.
                var bytes = ContentEncoding.GetBytes(ResponseText);
                await response.Body.WriteAsync(bytes, 0, bytes.Length);
            }
        }
    }
}
