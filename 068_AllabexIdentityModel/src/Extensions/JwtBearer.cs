/*
 * Adds JWT bearer schemes whose options come from a ConfigureJwtBearerOptions registered in the
 * container, built from either OpenID Connect or built-in JWT settings plus the scheme name. The
 * framework's AddJwtBearer is called with no configure delegate, so the registered configurators
 * supply the option values.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Allabex.IdentityModel.Configuration;
namespace Allabex.IdentityModel.Extensions {
    public static class JwtBearer {
        public static AuthenticationBuilder AddJwtBearer(this AuthenticationBuilder builder, string authenticationScheme, OpenIdConnectOptions options) {
            // The certificate validator is optional here: GetService yields null when none is
            // registered.
            builder.Services.AddSingleton<IConfigureOptions<JwtBearerOptions>>(sp => new ConfigureJwtBearerOptions(sp.GetService<Allabex.Services.Common.SslPolicy.IServerCertificateValidator>(), options, authenticationScheme));
            return Microsoft.Extensions.DependencyInjection.JwtBearerExtensions.AddJwtBearer(builder, authenticationScheme, configureOptions: null);
        }
        public static AuthenticationBuilder AddJwtBearer(this AuthenticationBuilder builder, string authenticationScheme, BuiltInJwtBearerOptions options) {
            builder.Services.AddSingleton<IConfigureOptions<JwtBearerOptions>>(sp => new ConfigureJwtBearerOptions(sp.GetService<Allabex.Services.Common.SslPolicy.IServerCertificateValidator>(), options, authenticationScheme));
            return Microsoft.Extensions.DependencyInjection.JwtBearerExtensions.AddJwtBearer(builder, authenticationScheme, configureOptions: null);
        }
        /// <summary>
        /// Adds no configurator, so the scheme gets only options set by other registrations.
        /// </summary>
        public static AuthenticationBuilder AddJwtBearer(this AuthenticationBuilder builder, string authenticationScheme) {
            return Microsoft.Extensions.DependencyInjection.JwtBearerExtensions.AddJwtBearer(builder, authenticationScheme, configureOptions: null);
        }
    }
}
