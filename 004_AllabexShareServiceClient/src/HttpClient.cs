/*
 * Extends WebClient so that every request it creates carries settings held as plain properties on
 * the client. The constructor builds a throwaway HttpWebRequest only to copy the framework's
 * defaults into those properties, so properties left unchanged reproduce default behaviour.
 * GetWebRequest, which WebClient calls for each upload or download and which Request also reaches,
 * copies the properties onto the new HttpWebRequest. String headers are written only when
 * non-empty, and at most one stored byte range is added. Timeout is held in seconds and converted
 * from and to milliseconds at each end.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.ShareService.Client
{
    public class HttpClient : WebClient
    {
        public HttpClient()
            : base()
        {
            // The request is never sent and only supplies default values; calling base skips the
            // override, which would otherwise apply properties that are still unset at this point.
            var for_init = (HttpWebRequest)base.GetWebRequest(new Uri("http://localhost"));
            AllowRedirect = for_init.AllowAutoRedirect;
            AutomaticDecompression = for_init.AutomaticDecompression;
            ClientCertificates = for_init.ClientCertificates;
            CookieContainer = new CookieContainer();
            // HttpWebRequest.Timeout is in milliseconds, so its default of 100000 becomes 100
            // seconds here.
            Timeout = for_init.Timeout / 1000;

            Accept = for_init.Accept;
            Connection = for_init.Connection;
            // -1 means "not set"; GetWebRequest writes ContentLength only when it is 0 or more.
            ContentLength = -1;
            ContentType = for_init.ContentType;
            Expect = for_init.Expect;
            Referer = for_init.Referer;
            UserAgent = for_init.UserAgent;
            // Copied from the process-wide setting; GetWebRequest only ever uses this to switch
            // the ServicePoint flag off, never on.
            Expect100Continue = ServicePointManager.Expect100Continue;
        }

        public bool AllowRedirect { get; set; }

        public DecompressionMethods AutomaticDecompression { get; set; }

        public X509CertificateCollection ClientCertificates { get; set; }

        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Gets or sets a time-out in seconds.
        /// </summary>
        public int Timeout { get; set; }

        public bool Expect100Continue { get; set; }

        public string Accept { get; set; }

        public string Connection { get; set; }

        public string ContentType { get; set; }

        public int ContentLength { get; set; }

        public string Expect { get; set; }

        public DateTime? IfModifiedSince { get; set; }

        public string Referer { get; set; }

        public string UserAgent { get; set; }

        public HttpWebRequest Request(Uri address)
        {
            return (HttpWebRequest)GetWebRequest(address);
        }

        /// <summary>
        /// One pending Range header: when Range has a value the single-value overload is used,
        /// otherwise From and To; an empty Specifire uses HttpWebRequest's default unit.
        /// </summary>
        private class HttpRequestRange
        {
            public string Specifire { get; set; }
            public int? Range { get; set; }
            public int From { get; set; }
            public int To { get; set; }
        }

        /// <summary>
        /// Only the last AddRequestRange call is kept, and it is applied to every later request
        /// made by this client.
        /// </summary>
        private HttpRequestRange range;

        /// <summary>
        /// Passed to HttpWebRequest.AddRange(int): a positive value such as 100 asks from byte 100
        /// to the end, a negative value such as -100 asks for the last 100 bytes.
        /// </summary>
        public void AddRequestRange(int range)
        {
            this.range = new HttpRequestRange {Range = range};
        }

        /// <summary>
        /// Both bounds are inclusive, so (0, 99) requests the first 100 units.
        /// </summary>
        public void AddRequestRange(int from, int to)
        {
            range = new HttpRequestRange { From = from, To = to};
        }

        public void AddRequestRange(string rangeSpecifire, int range)
        {
            this.range = new HttpRequestRange { Specifire = rangeSpecifire, Range = range };
        }

        public void AddRequestRange(string rangeSpecifire, int from, int to)
        {
            range = new HttpRequestRange {Specifire = rangeSpecifire, From = from, To = to};
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.AllowAutoRedirect = AllowRedirect;
                httpRequest.AutomaticDecompression = AutomaticDecompression;
                // A null collection leaves the request's own certificate collection in place.
                if (ClientCertificates != null)
                    httpRequest.ClientCertificates = ClientCertificates;
                httpRequest.CookieContainer = CookieContainer;
                // Seconds become milliseconds, e.g. 60 becomes 60000.
                httpRequest.Timeout = Timeout * 1000;
                // This can only turn the setting off; the ServicePoint is shared by requests to
                // the same endpoint, so the change also affects them.
                if (httpRequest.ServicePoint.Expect100Continue && !Expect100Continue)
                    httpRequest.ServicePoint.Expect100Continue = false;
                if (!string.IsNullOrEmpty(Accept))
                    httpRequest.Accept = Accept;
                if (!string.IsNullOrEmpty(Connection))
                    httpRequest.Connection = Connection;
                // The -1 default leaves the request's length untouched.
                if (ContentLength > -1)
                    httpRequest.ContentLength = ContentLength;
                if (!string.IsNullOrEmpty(ContentType))
                    httpRequest.ContentType = ContentType;
                if (!string.IsNullOrEmpty(Expect))
                    httpRequest.Expect = Expect;
                if (IfModifiedSince.HasValue)
                    httpRequest.IfModifiedSince = IfModifiedSince.Value;
                if (!string.IsNullOrEmpty(Referer))
                    httpRequest.Referer = Referer;
                if (!string.IsNullOrEmpty(UserAgent))
                    httpRequest.UserAgent = UserAgent;
                // Chooses one of four AddRange overloads, depending on whether a unit string was
                // given and whether a single value or a From/To pair was stored.
                if (range != null)
                {
                    if (string.IsNullOrEmpty(range.Specifire))
                    {
                        if(range.Range.HasValue)
                            httpRequest.AddRange(range.Range.Value);
                        else
                            httpRequest.AddRange(range.From, range.To);
                    }
                    else
                    {
                        if (range.Range.HasValue)
                            httpRequest.AddRange(range.Specifire,range.Range.Value);
                        else
                            httpRequest.AddRange(range.Specifire, range.From, range.To);
                    }
                }
            }
            return request;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            // Returns the base response unchanged; errors surface as WebException from the base
            // call.
            var response = base.GetWebResponse(request);
            return response;
        }
    }
}
