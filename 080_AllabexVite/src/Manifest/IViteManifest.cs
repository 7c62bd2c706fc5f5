using System.Collections.Generic;

namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents the interface for interacting with the Vite manifest file.
/// </summary>
public interface IViteManifest
{
    /// <summary>
    /// Gets the ViteManifestOptions used by the manifest instance.
    /// </summary>
    /// <value>
    ///The manifest configuration options.
    /// </value>
    public ViteManifestOptions ViteManifestOptions { get; }

    /// <summary>
    /// Gets the IViteChunk for the given key.
    /// </summary>
    /// <value>
    /// An instance of ViteChunk for the given key. Null if the key does not exist.
    /// </value>
    public IViteChunk this[string key] { get; }

    /// <summary>
    /// Determines whether the Vite manifest contains the specified key.
    /// </summary>
    /// <param name="key">The key to check for.</param>
    bool ContainsKey(string key);

    /// <summary>
    /// Gets the keys present in the Vite manifest.
    /// </summary>
    IEnumerable<string> Keys { get; }
}
