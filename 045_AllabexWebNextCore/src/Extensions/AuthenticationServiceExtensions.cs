using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Extensions;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.Extensions
{
    /// <summary>
    /// Sign-in of the web client.
    /// </summary>
    public static class AuthenticationServiceExtensions
    {
        /// <summary>
        /// Registers cookie sign-in and, when the "Authentication:OpenIdConnect" section names an
        /// authority, OpenID Connect sign-in with the options of that section, which then answers
        /// the challenges. Returns those options; null when the section is missing.
        /// </summary>
        public static OpenIdConnectOptions AddAuthenticationService(this IServiceCollection services, IConfiguration configuration)
        {
            var authenticationOptions = configuration.GetSection(AuthenticationOptions.NAME).Get<AuthenticationOptions>();
            var openIdConnectOptions = authenticationOptions?.OpenIdConnect;
            var useOpenIdConnect = openIdConnectOptions is { Authority: { Length: > 0 } };

            var builder = services.AddAuthentication(options =>
                {
                    options.DefaultScheme = CookieAuthenticationDefaults.AuthenticationScheme;
                    if (useOpenIdConnect)
                    {
                        options.DefaultChallengeScheme = OpenIdConnectDefaults.AuthenticationScheme;
                    }
                });

            // A host that registered the schemes already (ServiceProviderInitializerCore) keeps
            // its own: a scheme cannot be added twice.
            if (!services.Any(d => d.ServiceType == typeof(CookieAuthenticationHandler)))
            {
                builder.AddCookie();
            }

            if (useOpenIdConnect && !services.Any(d => d.ServiceType == typeof(OpenIdConnectHandler)))
            {
                builder.AddOpenIdConnect(OpenIdConnectDefaults.AuthenticationScheme, openIdConnectOptions);
            }

            services.AddAuthorization();
            return openIdConnectOptions;
        }
    }
}
