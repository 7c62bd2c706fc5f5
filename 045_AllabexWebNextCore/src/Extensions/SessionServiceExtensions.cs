using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// The web session of the client (the ASP.NET Core session kept in the host's memory, with an
/// HTTP-only cookie): the sign-in steps keep their temporary values there (captcha, client id).
/// </summary>
public static class SessionServiceExtensions
{
    /// <summary>
    /// Registers the session; SessionSettings:IdleTimeout (a time span) sets how long an idle
    /// session lives, 20 minutes when not set.
    /// </summary>
    public static IServiceCollection AddNextSession(this IServiceCollection services, IConfiguration configuration)
    {
        var idleTimeout = configuration.GetValue<System.TimeSpan?>("SessionSettings:IdleTimeout");
        services.AddDistributedMemoryCache();
        services.AddSession(options =>
        {
            if (idleTimeout.HasValue)
                options.IdleTimeout = idleTimeout.Value;
            options.Cookie.HttpOnly = true;
            options.Cookie.IsEssential = true;
        });
        return services;
    }
}
