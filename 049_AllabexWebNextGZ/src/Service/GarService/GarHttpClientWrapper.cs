/*
 * Sets up the typed HTTP client used by GarService. An empty Url throws before any setup. The Url
 * also goes to the certificate validator. Then the timeout, base address and headers are set, and
 * the token travels in a custom header rather than as a bearer token.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Allabex.Webservice.Client;
using Microsoft.Extensions.Options;
using Allabex.WebNext.GZ.Service.HttpClientWrapper;

namespace Allabex.WebNext.GZ.Service.GarService
{
    public class GarHttpClientWrapper : BaseHttpClientWrapper
    {
        public GarHttpClientWrapper(PlatformServerCertificateValidator certValidator, IOptions<GarServiceSettings> options, HttpClient httpClient)
            : base(httpClient)
        {
            if (string.IsNullOrEmpty(options.Value.Url))
            {
                throw new InvalidOperationException("BaseAddress must be set");
            }

            certValidator.AddTrustServerCertificates(options.Value.Url);

            m_httpClient.Timeout = TimeSpan.FromSeconds(options.Value.Timeout);
            // Re-adding a single trailing slash keeps the base path when relative names such as
            // "GetAddressHint" are appended.
            m_httpClient.BaseAddress = new Uri(options.Value.Url.TrimEnd('/') + "/");
            // The server reads its credential from this "master-token" header, unlike the
            // Authorization bearer header the other two wrappers set.
            m_httpClient.DefaultRequestHeaders.Add("master-token", options.Value.Token);
            m_httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }
    }
}
