/*
 * Sets an arbitrary HTTP status code on the response, optionally with a content type and a text
 * body. The four constructors differ only in taking the code as an enum or an int and in whether
 * text is supplied. Each of them defaults the encoding to UTF-8.
 */
using Microsoft.AspNetCore.Mvc;

using System;
using System.IO;
using System.Net;
using System.Text;

namespace Allabex.UpdateService.Controllers
{
    public sealed class HttpStatusResult : ActionResult
    {
        public HttpStatusResult(HttpStatusCode statusCode)
        {
            StatusCode = (int)statusCode;
            ContentEncoding = Encoding.UTF8;
        }

        public HttpStatusResult(int statusCode)
        {
            StatusCode = statusCode;
            ContentEncoding = Encoding.UTF8;
        }

        public HttpStatusResult(HttpStatusCode statusCode, string responseText)
        {
            StatusCode = (int)statusCode;
            ResponseText = responseText;
            ContentEncoding = Encoding.UTF8;
        }

        public HttpStatusResult(int statusCode, string responseText)
        {
            StatusCode = statusCode;
            ResponseText = responseText;
            ContentEncoding = Encoding.UTF8;
        }

        #region Properties

        public int StatusCode { get; set; }

        public string ResponseText { get; set; }

        public string ContentType { get; set; }

        public Encoding ContentEncoding { get; set; }

        #endregion

        #region Methods

        public override void ExecuteResult(ActionContext context)
        {
            var response = context.HttpContext.Response;

            response.StatusCode = StatusCode;
            // When ContentType is null, whatever content type the response already has is left in
            // place.
            if (ContentType != null)
                response.ContentType = ContentType;

            // When the text is null or empty, only the status code is sent, with no body.
            if (!String.IsNullOrEmpty(ResponseText))
            {
                // Disposing the writer at the end of the using block flushes the encoded text into
                // the body.
                using (var writer = new StreamWriter(response.Body, ContentEncoding))
                    writer.Write(ResponseText);
            }
        }

        #endregion
    }
}
