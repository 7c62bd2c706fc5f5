using System.Net;

namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// WebClient that decompresses replies, sends a user agent and keeps the status and content type
/// of the last reply.
/// </summary>
#pragma warning disable SYSLIB0014
public class WebClientEx : WebClient
{
    public DecompressionMethods AutomaticDecompression { get; set; }

    public string UserAgent { get; set; }

    /// <summary>
    /// Status of the last reply; null before the first one.
    /// </summary>
    public HttpStatus HttpStatus { get; private set; }

    /// <summary>
    /// Content type of the last reply.
    /// </summary>
    public string ResponseContentType { get; private set; }

    protected override WebRequest GetWebRequest(Uri address)
    {
        var request = base.GetWebRequest(address);
        if (request is HttpWebRequest httpRequest)
        {
            httpRequest.AutomaticDecompression = AutomaticDecompression;
            if (!string.IsNullOrEmpty(UserAgent))
                httpRequest.UserAgent = UserAgent;
        }
        return request;
    }

    protected override WebResponse GetWebResponse(WebRequest request)
    {
        var response = base.GetWebResponse(request);
        Remember(response);
        return response;
    }

    protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
    {
        var response = base.GetWebResponse(request, result);
        Remember(response);
        return response;
    }

    private void Remember(WebResponse response)
    {
        ResponseContentType = response?.ContentType;
        if (response is HttpWebResponse httpResponse)
            HttpStatus = new HttpStatus { Code = httpResponse.StatusCode, Description = httpResponse.StatusDescription };
    }
}
#pragma warning restore SYSLIB0014
