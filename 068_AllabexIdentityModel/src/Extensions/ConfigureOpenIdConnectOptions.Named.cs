using Microsoft.AspNetCore.Authentication.OpenIdConnect;

namespace Allabex.IdentityModel.Extensions {
    public partial class ConfigureOpenIdConnectOptions {
        /// <summary>
        /// Events type set on the scheme when not null.
        /// </summary>
        public Type EventsType { get; set; }

        /// <summary>
        /// Configures only the scheme given at construction (every scheme when none was given);
        /// the provider's metadata and tokens are fetched through the server-certificate
        /// validator.
        /// </summary>
        public void Configure(string name, OpenIdConnectOptions options) {
            if (!string.IsNullOrEmpty(m_authenticationScheme) && name != m_authenticationScheme) {
                return;
            }
            Configure(options, m_openIdConnectOptions);
            if (m_serverCertificateValidator != null) {
                options.BackchannelHttpHandler = new HttpClientHandler {
                    ServerCertificateCustomValidationCallback = m_serverCertificateValidator.ServerCertificateValidationCallback
                };
            }
            if (EventsType != null) {
                options.EventsType = EventsType;
            }
        }
    }
}
