using Allabex.Vite.Manifest;

namespace Allabex.Vite.Factory;

/// <summary>
/// Represents the contract for managing Vite manifest instances.
/// </summary>
/// <remarks>
/// This interface provides methods for creating and managing different
/// named instances of <see cref="IViteManifest"/>.
/// </remarks>
public interface IViteManifestFactory
{
    /// <summary>
    /// Creates or retrieves an instance of a Vite manifest by its specified name.
    /// </summary>
    /// <param name="name">
    /// The key of the manifest to retrieve. This key corresponds to a manifest
    /// defined in the Vite configuration.
    /// </param>
    /// <returns>An instance of <see cref="IViteManifest"/>.</returns>
    /// <exception cref="ArgumentException">Thrown when the specified manifest key does not exist.</exception>
    IViteManifest Create(string name);
}
