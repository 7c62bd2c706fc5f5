/*
 * Copies settings into ASP.NET Core JwtBearerOptions as a named options configurator. It is built
 * either from BuiltInJwtBearerOptions, for locally signed tokens, or from OpenIdConnectOptions,
 * for tokens issued by an external authority. The constructor used decides which of the two source
 * fields is set. The unnamed Configure forwards to the named form with an empty name.
 */
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using System;
using Allabex.IdentityModel.Configuration;

namespace Allabex.IdentityModel.Extensions {
    public partial class ConfigureJwtBearerOptions : IConfigureNamedOptions<JwtBearerOptions> {
        /// <summary>
        /// Scheme name this instance was created for; null when the caller passes none.
        /// </summary>
        private readonly string m_authenticationScheme;
        private readonly IServerCertificateValidator m_serverCertificateValidator;
        private readonly BuiltInJwtBearerOptions m_jwtBearerOptions;
        private readonly OpenIdConnectOptions m_openIdConnectOptions;

        public ConfigureJwtBearerOptions(IServerCertificateValidator serverCertificateValidator, OpenIdConnectOptions openIdConnectOptions, string authenticationScheme = null) {
            m_authenticationScheme = authenticationScheme;
            m_serverCertificateValidator = serverCertificateValidator;
            m_openIdConnectOptions = openIdConnectOptions;
        }

        public ConfigureJwtBearerOptions(IServerCertificateValidator serverCertificateValidator, BuiltInJwtBearerOptions jwtBearerOptions, string authenticationScheme = null) {
            m_authenticationScheme = authenticationScheme;
            m_serverCertificateValidator = serverCertificateValidator;
            m_jwtBearerOptions = jwtBearerOptions;
            m_openIdConnectOptions = null;
        }

        public void Configure(JwtBearerOptions options) {
            Configure(string.Empty, options);
        }
        /// <summary>
        /// Checks only lifetime and signing key, using the key from ValidationSigningKey. With
        /// ClockSkew zero a token is rejected the moment it expires, with no grace period. The key
        /// may be null if none is configured.
        /// </summary>
        protected virtual void Configure(JwtBearerOptions destOptions, BuiltInJwtBearerOptions jwtBearerOptions) {
            destOptions.TokenValidationParameters = new TokenValidationParameters {
                ValidateAudience = false,
                ValidateIssuer = false,
                ValidateLifetime = true,
                ValidateIssuerSigningKey = true,
                ClockSkew = TimeSpan.Zero,
                IssuerSigningKey = jwtBearerOptions.ValidationSigningKey()
            };
        }


        /// <summary>
        /// Setting Authority lets the handler load metadata and signing keys from that authority.
        /// Audience is not validated, and issuer checking is left at the library's default.
        /// </summary>
        protected virtual void Configure(JwtBearerOptions destOptions, OpenIdConnectOptions sourceOptions) {
            destOptions.Authority = sourceOptions.Authority;
            destOptions.RequireHttpsMetadata = sourceOptions.RequireHttpsMetadata;
            destOptions.TokenValidationParameters = new TokenValidationParameters {
                ValidateAudience = false,
                ValidateLifetime = true,
                ValidateIssuerSigningKey = true,
            };
        }
    }
}
