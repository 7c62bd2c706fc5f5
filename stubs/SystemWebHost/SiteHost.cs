using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace SystemWebHost
{
    /// <summary>
    /// Stand-in for the web server's part (xsp): an ASP.NET application domain over a site folder
    /// (Global.asax, web.config, bin holding this program's assembly) that takes requests through HttpRuntime.
    /// </summary>
    public sealed class SiteHost : MarshalByRefObject
    {
        public static SiteHost Create(string siteDir)
        {
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", siteDir);
        }

        public Response Send(string verb, string pathAndQuery, string contentType, byte[] body, IDictionary<string, string> headers)
        {
            var output = new MemoryStream();
            var request = new Request(verb, pathAndQuery, contentType, body ?? new byte[0], headers ?? new Dictionary<string, string>(), output);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne(TimeSpan.FromSeconds(30));
            return new Response { Status = request.Status, Headers = request.ResponseHeaders, Body = output.ToArray() };
        }

        /// <summary>
        /// Ends the application (Application_End stops the service) and unloads its domain, which sets
        /// <paramref name="unloading"/> as its unload begins.
        /// </summary>
        public void Stop(Signal unloading)
        {
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => unloading.Set();
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// An event of the domain that made the host, set from the site's domain.
        /// </summary>
        public sealed class Signal : MarshalByRefObject
        {
            public readonly System.Threading.ManualResetEvent Event = new System.Threading.ManualResetEvent(false);

            public void Set()
            {
                Event.Set();
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        [Serializable]
        public sealed class Response
        {
            public int Status;
            public Dictionary<string, string> Headers;
            public byte[] Body;

            public string Text
            {
                get { return Encoding.UTF8.GetString(Body); }
            }
        }

        private sealed class Request : SimpleWorkerRequest
        {
            private readonly string verb;
            private readonly string path;
            private readonly string contentType;
            private readonly byte[] body;
            private readonly IDictionary<string, string> headers;
            private readonly Stream output;

            public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);
            public int Status = 200;
            public readonly Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public Request(string verb, string pathAndQuery, string contentType, byte[] body, IDictionary<string, string> headers, Stream output)
                : base(pathAndQuery.Split('?')[0].TrimStart('/'), pathAndQuery.Contains("?") ? pathAndQuery.Substring(pathAndQuery.IndexOf('?') + 1) : "", new StreamWriter(output))
            {
                this.verb = verb;
                this.path = pathAndQuery.Split('?')[0];
                this.contentType = contentType;
                this.body = body;
                this.headers = headers;
                this.output = output;
            }

            public override string GetHttpVerbName() { return verb; }
            public override string GetUriPath() { return path; }
            public override string GetLocalAddress() { return "127.0.0.1"; }
            public override string GetRemoteAddress() { return "127.0.0.1"; }

            /// <summary>
            /// The port the client reached (its Host header), which the addresses an answer names (the WSDL's) take.
            /// </summary>
            public override int GetLocalPort()
            {
                string host;
                int port;
                return headers.TryGetValue("Host", out host) && int.TryParse(host.Substring(host.LastIndexOf(':') + 1), out port) ? port : base.GetLocalPort();
            }
            public override byte[] GetPreloadedEntityBody() { return body; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType) return contentType;
                if (index == HeaderContentLength) return body.Length.ToString();
                string value;
                return headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
            }

            public override string GetUnknownRequestHeader(string name)
            {
                string value;
                return headers.TryGetValue(name, out value) ? value : null;
            }

            public override string[][] GetUnknownRequestHeaders()
            {
                var result = new List<string[]>();
                foreach (var header in headers)
                    if (GetKnownRequestHeaderIndex(header.Key) < 0)
                        result.Add(new[] { header.Key, header.Value });
                return result.ToArray();
            }

            public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
            /// <summary>
            /// This line and the next keep one value per header name, so a header the application
            /// sends twice (two Set-Cookie headers, say) reaches the client with only its last
            /// value, while a real web server sends each one.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) { ResponseHeaders[GetKnownResponseHeaderName(index)] = value; }
            public override void SendUnknownResponseHeader(string name, string value) { ResponseHeaders[name] = value; }
            public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
            public override void EndOfRequest() { Done.Set(); }
        }
    }
}
