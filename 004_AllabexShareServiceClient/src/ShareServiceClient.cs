/*
 * Facade for one connection to the share service. The constructors store the connection parameters
 * and create the Directory and File helpers, each given this instance, so all their requests go
 * through BeginRequest. BeginRequest builds the api URL and returns a new client per call that
 * carries this instance's certificates, timeout and cookie container. UseShare and UnuseShare
 * change CurrentShare only after their request returns without an exception.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Allabex.ShareService.Client
{
    public class ShareServiceClient : IShareServiceClient
    {
        /// <summary>
        /// One container is given to every client BeginRequest creates, so cookie state is shared
        /// across all requests of this instance.
        /// </summary>
        private CookieContainer _cookieContainer = new CookieContainer();

        public ShareServiceClient(string url)
            : this(new ConnectionParams(url))
        {
        }

        public ShareServiceClient(ConnectionParams connParams)
        {
            this.ConnectionParams = connParams;
            this.Directory = new RemoteDirectory(this);
            this.File = new RemoteFile(this);
        }

        // Properties
        public ConnectionParams ConnectionParams { get; private set; }

        public string CurrentShare { get; private set; }

        public IRemoteDirectory Directory { get; private set; }

        public IRemoteFile File { get; private set; }

        // Methods
        public string[] GetShareNames()
        {
            try
            {
                using (var client = BeginRequest("Share", "GetNames", null, out var address))
                {
                    // Fetched with DownloadString instead of a form upload, and the string is
                    // deserialized directly as a JSON array.
                    var jsonResult = client.DownloadString(address);

                    return JsonSerializer.Deserialize<string[]>(jsonResult);
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }

        }

        public void UseShare(string shareName, string login, string password)
        {
            var postParams = new NameValueCollection();
            postParams.Add("shareName", shareName);
            postParams.Add("login", login);
            postParams.Add("password", password);

            try
            {
                using (var client = BeginRequest("Share", "Use", null, out var address))
                {
                    client.UploadValues(address, postParams);
                    // Set only after UploadValues returns, so a failed request leaves the previous
                    // share in place.
                    CurrentShare = shareName;
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public void UnuseShare()
        {
            try
            {
                using (var client = BeginRequest("Share", "Unuse", null, out var address))
                {
                    // An empty string is uploaded as the body because the action takes no
                    // arguments.
                    client.UploadString(address, "");
                    CurrentShare = null;
                }
            }
            catch (WebException we)
            {
                throw new HttpException(we);
            }
        }

        public HttpClient BeginRequest(string controller, string action, NameValueCollection queryParams, out Uri address)
        {
            var baseUri = new UriBuilder(this.ConnectionParams.Url.Uri);
            var basePath = baseUri.Path.TrimEnd('/');

            baseUri.Path = $"{basePath}/api/{controller}/{action}";

            if (queryParams != null && queryParams.Count > 0)
            {
                var queryStr = "";

                foreach (var qp in queryParams.Keys)
                {
                    // Values are URL-encoded but keys are not. For example, path "docs/a b.txt"
                    // and codepage "65001" give path=docs%2fa+b.txt&codepage=65001 once the
                    // trailing '&' is trimmed.
                    queryStr += $"{qp}={HttpUtility.UrlEncode(queryParams[qp as string])}&";
                }

                baseUri.Query = queryStr.TrimEnd('&');
            }

            address = baseUri.Uri;

            // A new client is made for each request, and the caller owns and disposes it.
            var httpClient = new HttpClient();

            httpClient.ClientCertificates = this.ConnectionParams.ClientCertificates;
            httpClient.Timeout = this.ConnectionParams.Timeout;
            httpClient.Encoding = Encoding.UTF8;
            httpClient.CookieContainer = _cookieContainer;

            return httpClient;
        }
    }
}
