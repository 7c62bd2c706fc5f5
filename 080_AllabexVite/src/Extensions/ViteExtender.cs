using Allabex.Vite.Manifest;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Allabex.Vite.Factory;

namespace Allabex.Vite.Extensions;

/// <summary>
/// Provides extension methods for registering both single and multiple instances
/// for the Vite service.
/// </summary>
public static class ViteExtender
{
    /// <summary>
    /// Registers the Vite services with the dependency injection container.
    /// </summary>
    /// <param name="services">The service collection to add services to.</param>
    /// <param name="configuration">The application configuration.</param>
    /// <returns>The modified service collection.</returns>
    public static IServiceCollection AddViteService(
        this IServiceCollection services,
        IConfiguration configuration)
    {
        // This binds the "Vite" section; when the section is absent, the default "main" manifest
        // entry in ViteOptions still applies.
        var section = configuration.GetSection(ViteOptions.NAME);

        services.Configure<ViteOptions>(section);

        // The factory is a singleton, so cached manifests and their file watchers live as long as
        // the application.
        services.AddSingleton<IViteManifestFactory, ViteManifestFactory>();

        return services;
    }
}
