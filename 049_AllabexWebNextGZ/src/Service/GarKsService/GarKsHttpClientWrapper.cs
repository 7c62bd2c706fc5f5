/*
 * Sets up the typed HTTP client that GarKsService uses. It rejects an empty Url, passes that Url
 * to the certificate validator, then sets the timeout in seconds, a base address with one trailing
 * slash, a bearer token and a JSON Accept header.
 */
using IdentityModel.Client;
using Allabex.Webservice.Client;
using Allabex.WebNext.GZ.Service.HttpClientWrapper;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;

namespace Allabex.WebNext.GZ.Service.GarKsService
{
    public class GarKsHttpClientWrapper : BaseHttpClientWrapper
    {
        public GarKsHttpClientWrapper(PlatformServerCertificateValidator certValidator, IOptions<GarKsServiceSettings> options, HttpClient httpClient) : base(httpClient)
        {
            if (string.IsNullOrEmpty(options.Value.Url))
            {
                throw new InvalidOperationException("BaseAddress must be set");
            }

            certValidator.AddTrustServerCertificates(options.Value.Url);

            m_httpClient.Timeout = TimeSpan.FromSeconds(options.Value.Timeout);
            // The single trailing slash keeps the last base path segment when relative paths such
            // as "addresshint" are appended.
            m_httpClient.BaseAddress = new Uri(options.Value.Url.TrimEnd('/') + "/");
            m_httpClient.SetBearerToken(options.Value.Token);
            m_httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }
    }
}
