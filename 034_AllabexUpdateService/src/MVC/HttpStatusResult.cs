/*
 * An MVC result that sets an HTTP status code and can also write a response body with an optional
 * content type and encoding.
 */
using System;
using System.Net;
using System.Text;
using System.Web.Mvc;

namespace Allabex.UpdateService.MVC
{
  public sealed class HttpStatusResult : HttpStatusCodeResult
  {
    public HttpStatusResult(HttpStatusCode statusCode)
      : base((int)statusCode)
    {
    }

    public HttpStatusResult(int statusCode)
      : base(statusCode)
    {
    }

    public HttpStatusResult(HttpStatusCode statusCode, string responseText)
      : base((int)statusCode)
    {
      ResponseText = responseText;
    }

    public HttpStatusResult(int statusCode, string responseText)
      : base(statusCode)
    {
      ResponseText = responseText;
    }

    public string ResponseText { get; set; }

    public string ContentType { get; set; }

    public Encoding ContentEncoding { get; set; }

    /// <summary>
    /// Content type and encoding are applied only when set and the text is written only when
    /// non-empty; the base class then sets the status code, so a null ResponseText gives a bare
    /// status response.
    /// </summary>
    public override void ExecuteResult(ControllerContext context)
    {
      var response = context.HttpContext.Response;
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
