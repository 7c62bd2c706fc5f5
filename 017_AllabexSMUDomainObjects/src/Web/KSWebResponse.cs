/*
 * Serializable result of a KSWebAdapter call: redirect state, the client's cookie container and
 * the payload.
 */
using System;
using System.Net;

namespace Allabex.SMU.DomainObjects.Web
{
    [Serializable]
    public class KSWebResponse
    {
        public bool Redirected { get; set; }

        public string RedirectUri { get; set; }

        public CookieContainer Cookies { get; set; }

        public ResponseData Response { get; set; }
    }
}
