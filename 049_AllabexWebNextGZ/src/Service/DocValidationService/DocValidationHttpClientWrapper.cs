/*
 * Sets up the typed HTTP client for the document validation service from
 * DocValidationServiceSettings. The constructor stops at once if Url is empty, passes the Url to
 * the certificate validator, and then sets the timeout, base address, bearer token and JSON Accept
 * header on the client it receives.
 */
using IdentityModel.Client;
using Allabex.Webservice.Client;
using Allabex.WebNext.GZ.Service.HttpClientWrapper;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;

namespace Allabex.WebNext.GZ.Service.DocValidationService
{
    public class DocValidationHttpClientWrapper: BaseHttpClientWrapper
    {
        public DocValidationHttpClientWrapper(PlatformServerCertificateValidator certValidator, IOptions<DocValidationServiceSettings> options, HttpClient httpClient) : base(httpClient)
        {
            if (string.IsNullOrEmpty(options.Value.Url))
            {
                throw new InvalidOperationException("BaseAddress must be set");
            }

            certValidator.AddTrustServerCertificates(options.Value.Url);

            m_httpClient.Timeout = TimeSpan.FromSeconds(options.Value.Timeout);
            m_httpClient.BaseAddress = new Uri(options.Value.Url.TrimEnd('/') + "/");
            m_httpClient.SetBearerToken(options.Value.Token);
            m_httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        }
    }
}
