using Allabex.IdentityModel.Configuration;
using Allabex.IdentityModel.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Configuration;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using AuthenticationOptions = Allabex.IdentityModel.Configuration.AuthenticationOptions;

namespace Allabex.Webservice.Lib.Extensions;

/// <summary>
/// Sign-in and access rules of a web service.
/// </summary>
public static class AuthenticationExtensions
{
    /// <summary>
    /// Registers cookie sign-in (the settings of "Authentication:Cookie" when given) and the
    /// authorization services; when "Authentication:OpenIdConnect" names an authority, also the
    /// OpenID Connect scheme, which then answers the challenges; its settings are left to an
    /// <see cref="IConfigureOptions{OpenIdConnectOptions}"/> of the caller. With
    /// useSessionStore the cookie keeps only a key and the ticket itself lives in the registered
    /// <see cref="ITicketStore"/>. Returns the authentication settings of the section (empty
    /// ones when it is missing). The validator of server certificates is registered unless one is.
    /// </summary>
    public static AuthenticationOptions AddAuthenticationAndAuthorizationBase(this IServiceCollection services, IConfiguration configuration, bool useSessionStore)
    {
        var authOptions = configuration.GetSection(AuthenticationOptions.NAME).Get<AuthenticationOptions>() ?? new AuthenticationOptions();
        authOptions.OpenIdConnect ??= new OpenIdConnectOptions2();
        var useOpenIdConnect = !string.IsNullOrEmpty(authOptions.OpenIdConnect.Authority);

        var builder = services.AddAuthentication(options =>
            {
                options.DefaultScheme = CookieAuthenticationDefaults.AuthenticationScheme;
                if (useOpenIdConnect)
                {
                    options.DefaultChallengeScheme = OpenIdConnectDefaults.AuthenticationScheme;
                }
            })
            .AddCookie(CookieAuthenticationDefaults.AuthenticationScheme, options =>
            {
                if (authOptions.Cookie != null)
                {
                    options.Cookie.Name = authOptions.Cookie.Cookie.Name ?? options.Cookie.Name;
                    options.ExpireTimeSpan = authOptions.Cookie.ExpireTimeSpan;
                    options.SlidingExpiration = authOptions.Cookie.SlidingExpiration;
                }
            });

        if (useSessionStore)
        {
            services.AddOptions<CookieAuthenticationOptions>(CookieAuthenticationDefaults.AuthenticationScheme)
                .Configure<ITicketStore>((options, store) => options.SessionStore = store);
        }

        if (useOpenIdConnect)
        {
            builder.AddOpenIdConnect(OpenIdConnectDefaults.AuthenticationScheme);
        }

        // The provider's metadata and tokens are fetched through the validator of server
        // certificates, which trusts the certificate of the configured authority.
        services.TryAddSingleton<IServerCertificateValidator, ServerCertificateValidator>();
        services.AddAuthorization();
        return authOptions;
    }
}
