/*
 * Extension methods that classify incoming ASP.NET requests (SOAP 1.1, SOAP 1.2, WSDL, browser,
 * named route, Basic authorization) and build a text dump of a request for logging. Most checks
 * come in HttpRequest and HttpRequestBase pairs with matching logic; the SOAP checks differ in
 * that only the HttpRequest versions also require POST. An unauthorized flag is kept in the
 * context Items under one key, written through HttpContextBase and read through HttpContext.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text;
using System.Web;
using System.Web.Routing;

namespace Allabex.UpdateService
{
  public static class HttpExtensions
  {
    /// <summary>
    /// Строит абсолютный <see cref="Uri"/> на основе <see cref="HttpRequest.Url"/>.
    /// Под Mono <see cref="HttpRequest.Url"/> строится из LocalPath, а не из HOST, поэтому его надо перестраивать.
    /// </summary>
    /// <param name="request"><see cref="HttpRequest"/>.</param>
    /// <returns>Абсолютный <see cref="Uri"/> текущего запроса.</returns>
    /// <remarks>http://codereview.stackexchange.com/questions/1511/fixing-the-get-request-uri-method-to-load-balance-through-nginx</remarks>
    public static Uri GetRequestUri(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      // The query is cleared and the host and port come from the Host header: svc.local:8080 gives
      // host svc.local and port 8080, while a bare svc.local keeps the port from request.Url.
      UriBuilder builder = new UriBuilder(request.Url);
      builder.Query = "";
      string[] hostParts = request.Headers["Host"].Split(':');
      builder.Host = hostParts[0];
      if (hostParts.Length > 1)
        builder.Port = int.Parse(hostParts[1]);
      return builder.Uri;
    }

    public static bool IsBasicAuthorizationRequest(this HttpRequest request, out NetworkCredential credentials)
    {
      return IsBasicAuthorizationRequest(request.Headers, out credentials);
    }

    public static bool IsBasicAuthorizationRequest(this HttpRequestBase request, out NetworkCredential credentials)
    {
      return IsBasicAuthorizationRequest(request.Headers, out credentials);
    }

    private static bool IsBasicAuthorizationRequest(NameValueCollection headers, out NetworkCredential credentials)
    {
      credentials = null;

      string authHeader = headers["Authorization"];
      if (authHeader == null)
        return false;

      // The header must split into exactly two space-separated parts, and the scheme must be Basic
      // in any letter case.
      string[] authHeaderParts = authHeader.Split(' ');
      if (authHeaderParts.Length != 2)
        return false;
      if (!authHeaderParts[0].Equals("Basic", StringComparison.InvariantCultureIgnoreCase))
        return false;

      byte[] bytes = Convert.FromBase64String(authHeaderParts[1]);
      string text = Encoding.UTF8.GetString(bytes);

      // The split is capped at two parts, so only the first colon separates the user name:
      // user:pa:ss gives user and password pa:ss, and text with no colon is rejected with
      // credentials left null.
      string[] parts = text.Split(new[] { ':' }, 2);
      if (parts.Length != 2)
        return false;

      credentials = new NetworkCredential(parts[0], parts[1]);
      return true;
    }

    public static bool IsSoap11Request(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      // SOAP 1.1 needs a POST with media type text/xml plus a SOAPAction header in any letter
      // case; parameters such as charset are ignored because only MediaType is compared.
      if (request.HttpMethod == "POST" && !String.IsNullOrEmpty(request.ContentType))
      {
        ContentType contentType = new ContentType(request.ContentType);
        if (contentType.MediaType.ToLower() == "text/xml")
          return request.Headers.AllKeys.Contains("SOAPAction", StringComparer.OrdinalIgnoreCase);
      }

      return false;
    }

    public static bool IsSoap12Request(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      if (request.HttpMethod == "POST" && !String.IsNullOrEmpty(request.ContentType))
      {
        ContentType contentType = new ContentType(request.ContentType);
        return contentType.MediaType.ToLower() == "application/soap+xml";
      }

      return false;
    }

    public static bool IsSoapRequest(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      return IsSoap11Request(request) || IsSoap12Request(request);
    }

    public static bool IsSoap11Request(this HttpRequestBase request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      // Unlike the HttpRequest overload, this one does not check the HTTP method, so any method
      // with a matching content type counts.
      if (!String.IsNullOrEmpty(request.ContentType))
      {
        ContentType contentType = new ContentType(request.ContentType);
        if (contentType.MediaType.ToLower() == "text/xml")
          return request.Headers.AllKeys.Contains("SOAPAction", StringComparer.OrdinalIgnoreCase);
      }

      return false;
    }

    public static bool IsSoap12Request(this HttpRequestBase request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      if (!String.IsNullOrEmpty(request.ContentType))
      {
        ContentType contentType = new ContentType(request.ContentType);
        return contentType.MediaType.ToLower() == "application/soap+xml";
      }

      return false;
    }

    public static bool IsSoapRequest(this HttpRequestBase request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      return IsSoap11Request(request) || IsSoap12Request(request);
    }

    public static bool IsWsdlRequest(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      NameValueCollection query = request.QueryString;
      // Only the values of the first query entry are searched. ASP.NET stores a bare ?wsdl under a
      // null key with the value wsdl, so ?wsdl and ?WSDL match, but ?a=1&wsdl does not because the
      // wsdl entry comes second.
      return query.Count > 0 && query.GetValues(0).Contains("wsdl", StringComparer.InvariantCultureIgnoreCase);
    }

    public static bool IsWsdlRequest(this HttpRequestBase request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      NameValueCollection query = request.QueryString;
      return query.Count > 0 && query.GetValues(0).Contains("wsdl", StringComparer.InvariantCultureIgnoreCase);
    }

    public static bool IsControllerRequest(this HttpRequest request, string controllerName)
    {
      if (String.IsNullOrWhiteSpace(controllerName))
        throw new ArgumentException("controllerName");

      // The route is found by name in the global route table, so this works only for routes
      // registered under the controller name, as RegisterEndpoints does; an unknown name returns
      // false.
      RouteBase entry = RouteTable.Routes[controllerName];
      if (entry == null)
        return false;
      RouteData data = entry.GetRouteData(request.RequestContext.HttpContext);
      return data != null;
    }

    public static bool IsBrowserRequest(this HttpRequest request)
    {
      // A missing user agent returns false; otherwise a case-sensitive prefix of Mozilla/ or
      // Opera/ counts as a browser.
      if (String.IsNullOrWhiteSpace(request.UserAgent))
        return false;
      else
        return request.UserAgent.StartsWith("Mozilla/")
               || request.UserAgent.StartsWith("Opera/");
    }

    public static bool IsBrowserRequest(this HttpRequestBase request)
    {
      if (String.IsNullOrWhiteSpace(request.UserAgent))
        return false;
      else
        return request.UserAgent.StartsWith("Mozilla/")
               || request.UserAgent.StartsWith("Opera/");
    }

    public static void MarkRequestUnauthorized(this HttpContextBase context, bool unauthorized)
    {
      // With the usual Hashtable-backed Items, a second call in the same request throws, because
      // Add rejects an existing key.
      context.Items.Add("UnauthorizedRequest", unauthorized);
    }

    public static bool IsRequestUnauthorized(this HttpContext context)
    {
      var unauthorized = context.Items["UnauthorizedRequest"];
      // A missing entry and a non-bool value both count as authorized; only an explicit true marks
      // the request.
      return unauthorized != null && unauthorized is bool && (bool)unauthorized;
    }

    public static string GetInfo(this HttpRequest request)
    {
      if (request == null)
        throw new ArgumentNullException("request");

      StringBuilder info = new StringBuilder();

      try
      {
        info.Append(request.HttpMethod + " " + HttpUtility.UrlDecode(request.Path));
        if (request.QueryString.Count > 0)
          info.Append("?" + HttpUtility.UrlDecode(request.QueryString.ToString()));
        string protocol = request.ServerVariables["SERVER_PROTOCOL"];
        info.AppendLine(" " + protocol);

        foreach (string key in request.Headers.Keys)
        {
          // Authorization values are logged as *** so credentials stay out of the log; other
          // header values are URL-decoded.
          string headerValue = String.Equals(key, "Authorization", StringComparison.OrdinalIgnoreCase)
            ? "***"
            : HttpUtility.UrlDecode(request.Headers[key]);
          info.AppendFormat("\t{0}: {1}", key, headerValue);
          info.AppendLine();
        }

        // A body is dumped only when Content-Length is positive and a Content-Type is present. A
        // charset in Content-Type overrides request.ContentEncoding, which itself falls back to
        // UTF-8.
        if (request.ContentLength > 0)
        {
          ContentType request_content_type = null;

          Encoding request_content_encoding = request.ContentEncoding ?? Encoding.UTF8;

          if (!String.IsNullOrWhiteSpace(request.ContentType))
          {
            request_content_type = new ContentType(request.ContentType);

            if (!String.IsNullOrWhiteSpace(request_content_type.CharSet))
              request_content_encoding = Encoding.GetEncoding(request_content_type.CharSet);
          }

          if (request_content_type != null)
          {
            info.AppendLine();

            if (request_content_type.MediaType == "multipart/form-data")
            {
              var reader_req = new StreamReader(request.InputStream, request_content_encoding);
              char[] bufferReq = new char[1024];
              // Multipart bodies are cut to the first 1024 characters; a shorter body leaves the
              // rest of the buffer as NUL characters in the output.
              reader_req.ReadBlock(bufferReq, 0, bufferReq.Length);
              info.Append("\t" + new string(bufferReq));
            }
            else
            {
              var reader_req = new StreamReader(request.InputStream, request_content_encoding);
              info.Append("\t" + reader_req.ReadToEnd());
            }
          }
        }
      }
      finally
      {
        // Reading the body moves InputStream forward. Resetting it to 0 lets later handlers such
        // as the SOAP receiver read the body from the start, and the finally block does this even
        // if the dump fails.
        request.InputStream.Position = 0;
      }

      return info.ToString();
    }
  }
}
