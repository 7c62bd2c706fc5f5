/*
 * Serializable request settings for KSWebAdapter. Its header values are replaced by defaults when
 * empty, and it also carries the target address, form POST data and a cookie container.
 */
using Allabex.Core.Data;
using System;
using System.Collections.Generic;
using System.Net;

namespace Allabex.SMU.DomainObjects.Web
{
    [Serializable]
    public class KSWebRequest
    {
        public string UserAgent { get; set; }

        public string Accept { get; set; }

        public string AcceptLanguage { get; set; }

        public string AcceptCharset { get; set; }

        public string BaseAddress { get; set; }

        public Uri Address { get; set; }

        public Dictionary<string, string> PostData { get; set; }

        public CookieContainer Cookies { get; set; }
    }
}
