using Allabex.Vite.Manifest;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.Concurrent;

namespace Allabex.Vite.Factory;

/// <summary>
/// Creates and caches named Vite manifest instances.
/// </summary>
/// <remarks>
/// This class creates and manages different
/// named instances of <see cref="IViteManifest"/>.
/// </remarks>
public class ViteManifestFactory : IViteManifestFactory
{
    /// <summary>
    /// Holds the configuration options for Vite settings, including manifest details.
    /// </summary>
    private readonly IOptions<ViteOptions> m_viteOptions;

    /// <summary>
    /// Represents an instance for creating loggers used throughout the class.
    /// </summary>
    private readonly ILoggerFactory m_loggerFactory;

    /// <summary>
    /// Holds the environment details of the web hosting environment.
    /// </summary>
    private readonly IWebHostEnvironment m_environment;

    /// <summary>
    /// A thread-safe dictionary used to cache Vite manifest instances by their manifest keys.
    /// </summary>
    private readonly ConcurrentDictionary<string, IViteManifest> m_cache = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="ViteManifestFactory"/> class.
    /// </summary>
    /// <param name="viteOptions">The configuration options for Vite settings.</param>
    /// <param name="loggerFactory">The logger factory used to create loggers for manifests.</param>
    /// <param name="environment">The web hosting environment.</param>
    public ViteManifestFactory(
        IOptions<ViteOptions> viteOptions,
        ILoggerFactory loggerFactory,
        IWebHostEnvironment environment)
    {
        m_viteOptions = viteOptions;
        m_loggerFactory = loggerFactory;
        m_environment = environment;
    }

    /// <summary>
    /// Creates or retrieves an instance of a Vite manifest by its specified name.
    /// </summary>
    /// <param name="name">
    /// The key of the manifest to retrieve. This key corresponds to a manifest
    /// defined in the Vite configuration.
    /// </param>
    /// <returns>An instance of <see cref="IViteManifest"/>.</returns>
    /// <exception cref="ArgumentException">Thrown when the specified manifest key does not exist.</exception>
    public IViteManifest Create(string name)
    {

        // Instances are cached per name for the factory's lifetime, so each manifest file is
        // loaded and watched once and shared across requests. Under concurrent first access
        // GetOrAdd may build more than one instance, but only one is stored and returned.
        return m_cache.GetOrAdd(
            name,
            key =>
            {
                // The name must match a configured Manifests key. A missing one throws
                // ArgumentException, and since nothing is cached on failure, every later call
                // throws again.
                if (!m_viteOptions.Value.Manifests.TryGetValue(key, out var manifestOptions))
                {
                    throw new ArgumentException(
                        $"Vite manifest '{key}' not configured.");
                }

                return new ViteManifest(
                    manifestOptions,
                    m_loggerFactory,
                    m_environment);
            });
    }
}
