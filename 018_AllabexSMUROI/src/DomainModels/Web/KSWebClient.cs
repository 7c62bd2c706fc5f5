using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;

namespace Allabex.SMU.DomainModels.Web
{
    /// <summary>
    /// Web client of a data source for loading pages of outside sites: remembers where the last
    /// request was redirected to, can accept any server certificate and lenient response headers,
    /// and posts form fields.
    /// </summary>
    public class KSWebClient : WebClient
    {
        public KSWebClient(DataSource dataSource, IBackgroundHandler bghandler)
        {
            DataSource = dataSource;
            BackgroundHandler = bghandler;
        }

        public DataSource DataSource { get; private set; }

        public IBackgroundHandler BackgroundHandler { get; private set; }

        /// <summary>
        /// Accept response headers that break the HTTP rules (the framework's useUnsafeHeaderParsing).
        /// </summary>
        public bool UseUnsafeHeaderParsing { get; set; }

        /// <summary>
        /// Accept any server certificate.
        /// </summary>
        public bool IgnoreCertificateErrors { get; set; }

        /// <summary>
        /// The last response came from another address than the one asked for.
        /// </summary>
        public bool Redirected { get; private set; }

        /// <summary>
        /// Address the last response came from.
        /// </summary>
        public Uri RedirectUri { get; private set; }

        /// <summary>
        /// Posts the fields as an HTML form (application/x-www-form-urlencoded) and returns the page.
        /// </summary>
        public string UploadStringPOST(string address, IDictionary<string, string> fields)
        {
            var body = string.Join("&", fields.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty)));
            Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            return UploadString(address, "POST", body);
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            if (UseUnsafeHeaderParsing)
                SetUnsafeHeaderParsing();
            var request = base.GetWebRequest(address);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null && IgnoreCertificateErrors)
                httpRequest.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            return request;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            var response = base.GetWebResponse(request);
            Redirected = response.ResponseUri != request.RequestUri;
            RedirectUri = response.ResponseUri;
            return response;
        }

        private static void SetUnsafeHeaderParsing()
        {
            // The switch lives only in the framework's settings section (system.net/settings/httpWebRequest).
            var sectionType = typeof(HttpWebRequest).Assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            var section = sectionType?.GetProperty("Section", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null, null);
            sectionType?.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(section, true);
        }
    }
}
