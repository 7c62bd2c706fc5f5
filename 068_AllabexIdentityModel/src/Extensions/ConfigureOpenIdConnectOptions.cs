/*
 * Copies a fixed set of OpenID Connect settings from a source OpenIdConnectOptions into the
 * options ASP.NET Core builds for a scheme. The source is captured at construction together with
 * an optional scheme name, and the unnamed Configure forwards to the named form with an empty
 * name.
 */
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Options;

namespace Allabex.IdentityModel.Extensions {
    public partial class ConfigureOpenIdConnectOptions : IConfigureNamedOptions<OpenIdConnectOptions> {
        private readonly IServerCertificateValidator m_serverCertificateValidator;
        private readonly OpenIdConnectOptions m_openIdConnectOptions;
        private readonly string m_authenticationScheme;

        public ConfigureOpenIdConnectOptions(IServerCertificateValidator serverCertificateValidator, OpenIdConnectOptions openIdConnectOptions, string authenticationScheme = null) {
            m_serverCertificateValidator = serverCertificateValidator;
            m_openIdConnectOptions = openIdConnectOptions;
            m_authenticationScheme = authenticationScheme;
        }

        public void Configure(OpenIdConnectOptions options) {
            Configure(string.Empty, options);
        }
       
        /// <summary>
        /// Only the properties listed here are copied; everything else on destOptions keeps its
        /// existing value.
        /// </summary>
        protected virtual void Configure(OpenIdConnectOptions destOptions, OpenIdConnectOptions sourceOptions) {
            destOptions.Authority = sourceOptions.Authority;
            destOptions.ClientSecret = sourceOptions.ClientSecret;
            destOptions.ClientId = sourceOptions.ClientId;

            destOptions.Prompt = sourceOptions.Prompt;
            destOptions.RemoteAuthenticationTimeout = sourceOptions.RemoteAuthenticationTimeout;
            destOptions.ResponseType = sourceOptions.ResponseType;
            destOptions.UsePkce = sourceOptions.UsePkce;
            destOptions.GetClaimsFromUserInfoEndpoint = sourceOptions.GetClaimsFromUserInfoEndpoint;
            destOptions.SaveTokens = sourceOptions.SaveTokens;
            destOptions.RequireHttpsMetadata = sourceOptions.RequireHttpsMetadata;

            // Scopes are added to what destOptions already holds instead of replacing it, so
            // entries already present remain.
            foreach (var scope in sourceOptions.Scope) {
                destOptions.Scope.Add(scope);
            }
        }
    }
}
