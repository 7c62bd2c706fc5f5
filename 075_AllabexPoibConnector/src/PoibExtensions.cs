using Allabex.DbClient;
using Allabex.IdentityModel;
using Allabex.MQ.Core.LocalPool;
using Allabex.Poib.Connector.Authentication;
using Allabex.Poib.Connector.Configuration;
using Allabex.Poib.Connector.Entities;
using Allabex.Poib.Connector.Repository;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Allabex.Poib.Connector;

/// <summary>
/// Joins the POIB connector to a web application: its settings (section "Poib"), the "Poib"
/// authentication scheme, the account synchronisation and the middleware that checks POIB requests.
/// </summary>
public static class PoibExtensions
{
    /// <summary>
    /// Name of the authentication scheme of POIB users.
    /// </summary>
    public const string SCHEME = "Poib";

    /// <summary>
    /// The connector is on when the configuration has the "Poib" section.
    /// </summary>
    public static bool PoibEnabled(this IConfiguration configuration)
    {
        return configuration.GetSection(PoibOptions.SECTION).Exists();
    }

    /// <summary>
    /// Registers the connector. The sign-in manager already registered (if any) is wrapped by
    /// <see cref="PoibAuthManager"/>; without one, POIB sign-in has nothing more to do (<see cref="NoopAuthManager"/>).
    /// </summary>
    public static IServiceCollection AddPoib(this IServiceCollection services, IConfiguration configuration)
    {
        services.Configure<PoibOptions>(configuration.GetSection(PoibOptions.SECTION));
        services.AddMemoryCache();
        services.AddHttpClient<PoibClient>();
        services.TryAddSingleton<DbAccessProvider>();
        services.TryAddSingleton<WorkersPool>();
        services.AddSingleton<AuthenticationWorker>();
        services.AddSingleton<IRepository<Account>, DbAccountRepository>();

        var inner = services.LastOrDefault(d => d.ServiceType == typeof(IBaseAuthManager));
        services.RemoveAll<IBaseAuthManager>();
        services.AddScoped<IBaseAuthManager>(sp => new PoibAuthManager(
            inner == null ? new NoopAuthManager() : (IBaseAuthManager)CreateInner(sp, inner),
            sp.GetRequiredService<IAuthenticationHandlerProvider>()));

        services.AddAuthentication().AddScheme<AuthenticationSchemeOptions, PoibAuthenticationHandler>(SCHEME, null);
        return services;
    }

    /// <summary>
    /// Checks POIB requests by the given authorization data before the controllers.
    /// </summary>
    public static IApplicationBuilder UsePoib(this IApplicationBuilder app, PoibOptions options)
    {
        return app.UseMiddleware<PoibMiddleware>(Options.Create(options));
    }

    private static object CreateInner(IServiceProvider serviceProvider, ServiceDescriptor descriptor)
    {
        return descriptor.ImplementationInstance
               ?? descriptor.ImplementationFactory?.Invoke(serviceProvider)
               ?? ActivatorUtilities.CreateInstance(serviceProvider, descriptor.ImplementationType!);
    }
}
