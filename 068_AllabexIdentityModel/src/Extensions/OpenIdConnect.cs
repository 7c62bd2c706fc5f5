using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Allabex.IdentityModel.Extensions {
    public static class OpenIdConnect {
        /// <summary>
        ///     Adds an <see cref="OpenIdConnectHandler"/> to the specified
        ///     <see cref="AuthenticationBuilder" />, which enables OpenID Connect authentication
        ///     capabilities using a specified scheme and options.
        /// </summary>
        /// <param name="builder">The authentication builder.</param>
        /// <param name="authenticationScheme">The authentication scheme.</param>
        /// <param name="options">The <see cref="OpenIdConnectOptions" /> applied to the scheme.</param>
        /// <returns>A reference to this instance after the operation has completed.</returns>
        public static AuthenticationBuilder AddOpenIdConnect(this AuthenticationBuilder builder, string authenticationScheme, OpenIdConnectOptions options) {
            // Options are captured now, but the validator is resolved from the container when
            // options are first built.
            builder.Services.AddSingleton<IConfigureOptions<OpenIdConnectOptions>>(sp => new ConfigureOpenIdConnectOptions(sp.GetService<Allabex.Services.Common.SslPolicy.IServerCertificateValidator>(), options, authenticationScheme));
            return Microsoft.Extensions.DependencyInjection.OpenIdConnectExtensions.AddOpenIdConnect(builder, authenticationScheme, configureOptions: null);
        }
        /// <summary>
        /// Registers the scheme only; its settings must come from elsewhere.
        /// </summary>
        public static AuthenticationBuilder AddOpenIdConnect(this AuthenticationBuilder builder, string authenticationScheme) {
            return Microsoft.Extensions.DependencyInjection.OpenIdConnectExtensions.AddOpenIdConnect(builder, authenticationScheme, configureOptions: null);
        }
    }
}
