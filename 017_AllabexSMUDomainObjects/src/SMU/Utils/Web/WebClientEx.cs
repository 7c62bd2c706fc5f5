using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Allabex.SMU.Utils.Web
{
    /// <summary>
    /// A web client that sends the browser headers it is given (Accept, Accept-Charset,
    /// Accept-Language, User-Agent), keeps cookies in <see cref="Cookies"/>, decompresses answers and
    /// tells whether the last request was redirected and where.
    /// </summary>
    public class WebClientEx : WebClient
    {
        public DecompressionMethods AutomaticDecompression { get; set; }

        public string Accept { get; set; }

        public string AcceptCharset { get; set; }

        public string AcceptLanguage { get; set; }

        public string UserAgent { get; set; }

        /// <summary>
        /// The cookies sent and received; a new container is made on the first request when none is set.
        /// </summary>
        public CookieContainer Cookies { get; set; }

        /// <summary>
        /// The last answer came from another address than the one asked.
        /// </summary>
        public bool Redirected { get; private set; }

        /// <summary>
        /// The address the last answer came from.
        /// </summary>
        public Uri RedirectUri { get; private set; }

        /// <summary>
        /// Posts <paramref name="postData"/> as an HTML form (application/x-www-form-urlencoded) and
        /// gives the answer text.
        /// </summary>
        public string UploadStringPOST(Uri address, Dictionary<string, string> postData)
        {
            Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            var body = string.Join("&", (postData ?? new Dictionary<string, string>())
                .Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty)));
            return UploadString(address, "POST", body);
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request is HttpWebRequest httpRequest)
            {
                httpRequest.AutomaticDecompression = AutomaticDecompression;
                httpRequest.Accept = Accept;
                httpRequest.UserAgent = UserAgent;
                if (!string.IsNullOrEmpty(AcceptCharset))
                    httpRequest.Headers[HttpRequestHeader.AcceptCharset] = AcceptCharset;
                if (!string.IsNullOrEmpty(AcceptLanguage))
                    httpRequest.Headers[HttpRequestHeader.AcceptLanguage] = AcceptLanguage;
                httpRequest.CookieContainer = Cookies ?? (Cookies = new CookieContainer());
            }
            return request;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            var response = base.GetWebResponse(request);
            Track(request, response);
            return response;
        }

        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            var response = base.GetWebResponse(request, result);
            Track(request, response);
            return response;
        }

        private void Track(WebRequest request, WebResponse response)
        {
            RedirectUri = response.ResponseUri;
            Redirected = response.ResponseUri != request.RequestUri;
        }
    }
}
