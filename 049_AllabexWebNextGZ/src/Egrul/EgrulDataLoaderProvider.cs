/*
 * Picks the register service address for a dictionary and builds a SOAP loader for it. The address
 * comes from the per-dictionary Sources table, or from the default Url when the dictionary has no
 * entry there. Each loader gets its own HttpClient, and that client checks server certificates
 * through the injected validator.
 */
using System.Net.Http;
using Allabex.Services.Common.SslPolicy;
using Allabex.Webservice.Client;
using Microsoft.Extensions.Options;

namespace Allabex.Core.Addins.Egrul
{
    /// <summary>
    /// Gives the SOAP loader of the register's service set up for the dictionary (<see cref="EgrulSettings"/>).
    /// </summary>
    public class EgrulDataLoaderProvider : IEgrulDataLoaderProvider
    {
        private readonly EgrulSettings m_settings;
        private readonly IServerCertificateValidator m_serverCertificateValidator;

        public EgrulDataLoaderProvider(IOptions<EgrulSettings> settings, IServerCertificateValidator serverCertificateValidator)
        {
            m_settings = settings.Value;
            m_serverCertificateValidator = serverCertificateValidator;
        }

        public IEgrulDataLoader GetLoader(string objectCode)
        {
            var url = objectCode != null && m_settings.Sources.TryGetValue(objectCode, out var source) ? source : m_settings.Url;
            // Returns null when neither source gives an address. GetOutcomeFromServiceAsync turns
            // that null into a SoftException naming the dictionary.
            if (string.IsNullOrEmpty(url))
                return null;

            // The certificate callback goes to the validator on every TLS handshake of this
            // client, instead of to the default platform check.
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    m_serverCertificateValidator.ServerCertificateValidationCallback(message, certificate, chain, errors)
            };
            return new EgrulSoapDataLoader(new HttpClient(handler), url);
        }
    }
}
