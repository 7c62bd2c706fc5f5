/*
 * Performs HTTP requests described by a KSWebRequest through a WebClientEx and packs the outcome
 * into a KSWebResponse. Each operation can be called statically or through a CommandArguments
 * entry point, and each passes its own private worker to ExecWebRequest. ExecWebRequest applies
 * process-wide network settings taken from app configuration, builds a client from the request and
 * runs the worker. It then reads redirect and cookie state from the client and restores the
 * settings in a finally block. String downloads, form POST uploads and raw byte downloads differ
 * only in the worker and in the ResponseData type it sets.
 */
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;
using System;
using Allabex.SMU.Utils.Web;
using System.Net;
using System.Configuration;
using Allabex.Core.Exceptions;
using Allabex.SMU.Utils.Extensions;
using System.Net.Cache;
using Allabex.Webservice.Lib;

namespace Allabex.SMU.DomainObjects.Web
{
    public class KSWebAdapter : CommandAdapter<KSWebAdapter>
    {
        /// <summary>
        /// Every client gets the proxy held by ServiceHelper.WebProxy, which is read again on each
        /// call.
        /// </summary>
        private static IWebProxy GetWebProxy()
        {
            return ServiceHelper.WebProxy;
        }

        private static WebClientEx CreateWebClient(KSWebRequest request)
        {
            var webProxy = GetWebProxy();

            // Each header value falls back to a fixed browser-like default when the request leaves
            // it null or empty. Caching is turned off, and gzip or deflate bodies are decompressed
            // automatically. The request's CookieContainer is assigned to the client and later
            // handed back in the response.
            var webClient = new WebClientEx
            {
                Proxy = webProxy,
                CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore),
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                Accept = string.IsNullOrEmpty(request.Accept) ? "text/html, application/xml;q=0.9, application/xhtml+xml, */*;q=0.1" : request.Accept,
                AcceptCharset = string.IsNullOrEmpty(request.AcceptCharset) ? "windows-1251,utf-8;q=0.7,*;q=0.7" : request.AcceptCharset,
                AcceptLanguage = string.IsNullOrEmpty(request.AcceptLanguage) ? "ru-RU,ru;q=0.9,en;q=0.8" : request.AcceptLanguage,
                UserAgent = string.IsNullOrEmpty(request.UserAgent) ? "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)" : request.UserAgent,
                BaseAddress = request.BaseAddress,
                Cookies = request.Cookies,
            };

            return webClient;
        }

        /// <summary>
        /// exec makes the network call. The client is disposed only after CreateWebResponse has
        /// read its redirect and cookie state.
        /// </summary>
        private static KSWebResponse ExecWebRequest(KSWebRequest request, Func<WebClientEx, KSWebRequest, ResponseData> exec)
        {
            // Both flags come from appSettings and fall back to false when the converted value is
            // null.
            var useUnsafeHeaderParsing = ConfigurationManager.AppSettings["UseUnsafeHeaderParsing"].To<bool?>() ?? false;
            var ignoreCertificateErrors = ConfigurationManager.AppSettings["IgnoreCertificateErrors"].To<bool?>() ?? false;

            // SetSettings changes process-wide state, and the finally block undoes it even when
            // the request throws.
            var ss = NetSysSettings.SetSettings(useUnsafeHeaderParsing, ignoreCertificateErrors);
            try
            {
                using (var webClientEx = CreateWebClient(request))
                {
                    var responseData = exec(webClientEx, request);

                    return CreateWebResponse(webClientEx, responseData);
                }
            }
            finally
            {
                ss.RestoreSettings();
            }
        }

        private static KSWebResponse CreateWebResponse(WebClientEx webClient, ResponseData responseData)
        {
            return new KSWebResponse
            {
                Redirected = webClient.Redirected,
                RedirectUri = webClient.RedirectUri.AbsoluteUri,
                Cookies = webClient.Cookies,
                Response = responseData
            };
        }

        /// <summary>
        /// This is the command-style entry point. Its first argument must be a KSWebRequest,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        public KSWebResponse DownloadString(CommandArguments arguments)
        {
            var request = (KSWebRequest)arguments[0];

            return DownloadString(request);
        }

        public static KSWebResponse DownloadString(KSWebRequest request)
        {
            return ExecWebRequest(request, DownloadString);
        }

        /// <summary>
        /// Returns the body as text, as decoded by the client, and tags it ResponseType.String.
        /// </summary>
        private static ResponseData DownloadString(WebClientEx webClientEx, KSWebRequest request)
        {
            var responseStr = webClientEx.DownloadString(request.Address);

            var responseData = new ResponseData
            {
                Type = ResponseType.String,
                String = responseStr
            };

            return responseData;
        }

        public KSWebResponse UploadStringPOST(CommandArguments arguments)
        {
            var request = (KSWebRequest)arguments[0];

            return UploadStringPOST(request);
        }

        public static KSWebResponse UploadStringPOST(KSWebRequest request)
        {
            return ExecWebRequest(request, UploadStringPOST);
        }

        /// <summary>
        /// Sends request.PostData through the client's UploadStringPOST and keeps the text reply.
        /// </summary>
        private static ResponseData UploadStringPOST(WebClientEx webClientEx, KSWebRequest request)
        {
            var responseStr = webClientEx.UploadStringPOST(request.Address, request.PostData);

            var responseData = new ResponseData
            {
                Type = ResponseType.String,
                String = responseStr
            };

            return responseData;
        }

        public KSWebResponse DownloadData(CommandArguments arguments)
        {
            var request = (KSWebRequest)arguments[0];

            return DownloadData(request);
        }

        public static KSWebResponse DownloadData(KSWebRequest request)
        {
            return ExecWebRequest(request, DownloadData);
        }

        /// <summary>
        /// Keeps the raw bytes with no text decoding and tags them ResponseType.Data.
        /// </summary>
        private static ResponseData DownloadData(WebClientEx webClientEx, KSWebRequest request)
        {
            var responseData = webClientEx.DownloadData(request.Address);

            return new ResponseData
            {
                Type = ResponseType.Data,
                Data = responseData
            };
        }
    }
}
