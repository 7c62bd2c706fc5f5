namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents configuration options for an individual Vite manifest instance. 
/// Mentioned in <see cref="ViteOptions"/> with a key pair.
/// </summary>
public class ViteManifestOptions
{
    /// <summary>
    /// Gets or sets the directory name where Vite-generated assets are stored.
    /// </summary>
    public string BaseDirname { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the file path to the manifest file.
    /// </summary>
    public string ManifestPath { get; set; } = Path.Combine(".vite", "manifest.json");
}
