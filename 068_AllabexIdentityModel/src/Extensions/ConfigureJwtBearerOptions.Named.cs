using Microsoft.AspNetCore.Authentication.JwtBearer;

namespace Allabex.IdentityModel.Extensions {
    public partial class ConfigureJwtBearerOptions {
        /// <summary>
        /// Configures only the scheme given at construction (every scheme when none was given):
        /// built-in tokens from their keys, otherwise from the OpenID Connect provider, whose
        /// metadata is fetched through the server-certificate validator.
        /// </summary>
        public void Configure(string name, JwtBearerOptions options) {
            if (!string.IsNullOrEmpty(m_authenticationScheme) && name != m_authenticationScheme) {
                return;
            }
            if (m_jwtBearerOptions != null) {
                Configure(options, m_jwtBearerOptions);
                return;
            }
            if (m_openIdConnectOptions != null) {
                Configure(options, m_openIdConnectOptions);
                if (m_serverCertificateValidator != null) {
                    options.BackchannelHttpHandler = new HttpClientHandler {
                        ServerCertificateCustomValidationCallback = m_serverCertificateValidator.ServerCertificateValidationCallback
                    };
                }
            }
        }
    }
}
