/*
 * Returns an HTTP status code with a text body: ExecuteResult sets the optional content type and
 * encoding on the response, writes the text when it is not empty, then lets the base result set
 * the status code.
 */
using System;
using System.Net;
using System.Text;
using System.Web.Mvc;

namespace Allabex.UploadService.MVC
{
    /// <summary>
    /// A status code result that also writes a text body (content type and encoding when set).
    /// </summary>
    public sealed class HttpStatusResult : HttpStatusCodeResult
    {
        public HttpStatusResult(HttpStatusCode statusCode, string responseText)
            : base((int)statusCode)
        {
            ResponseText = responseText;
        }

        public string ResponseText { get; set; }

        public string ContentType { get; set; }

        public Encoding ContentEncoding { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            // A null ContentType or ContentEncoding leaves the response's own value unchanged.
            if (ContentType != null)
                response.ContentType = ContentType;
            if (ContentEncoding != null)
                response.ContentEncoding = ContentEncoding;
            if (!String.IsNullOrEmpty(ResponseText))
                response.Write(ResponseText);
            base.ExecuteResult(context);
        }
    }
}
