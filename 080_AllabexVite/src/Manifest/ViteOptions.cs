namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents the main Vite configuration options.
/// </summary>
public class ViteOptions
{
    /// <summary>
    /// The configuration section name used in appsettings.json.
    /// </summary>
    /// <example>
    /// appsettings.json example:
    /// <code>
    /// "Vite": {
    ///     "Manifests": {
    ///         "main": {}
    ///     }
    /// }
    /// </code>
    /// </example>
    public const string NAME = "Vite";

    /// <summary>
    /// Gets or sets a dictionary of named Vite manifests. The key represents the manifest 
    /// name in the UI.
    /// </summary>
    public Dictionary<string, ViteManifestOptions> Manifests { get; set; } = new()
    {
        { "main", new ViteManifestOptions() }
    };
}
