namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents the compiled output chunk from a Vite manifest file.
/// </summary>
public class ViteChunk : IViteChunk
{
    /// <summary>
    /// Gets the relative path to the bundled output file.
    /// </summary>
    public string File { get; init; }

    /// <summary>
    /// Gets the relative path to the source file (or null if not applicable).
    /// </summary>
    public string Src { get; init; }

    /// <summary>
    /// Gets a value indicating whether this chunk is an entry point.
    /// </summary>
    public bool IsEntry { get; init; }

    /// <summary>
    /// Gets the dynamic imports of this chunk.
    /// </summary>
    public IEnumerable<string> DynamicImports { get; init; }

    /// <summary>
    /// Gets the CSS files associated with this chunk.
    /// </summary>
    public IEnumerable<string> Css { get; init; }

    /// <summary>
    /// Gets the asset files (e.g., images, fonts) associated with this chunk.
    /// </summary>
    public IEnumerable<string> Assets { get; init; }

    /// <summary>
    /// Gets a value indicating whether this is a dynamic entry (e.g., lazy-loaded).
    /// </summary>
    public bool? IsDynamicEntry { get; init; }
   
    /// <summary>
    /// Gets the imports of this chunk.
    /// </summary>
    public IEnumerable<string> Imports { get; init; }
}
