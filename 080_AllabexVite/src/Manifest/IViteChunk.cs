using System.Collections.Generic;

namespace Allabex.Vite.Manifest;

/// <summary>
/// Represents the compiled output chunk from a Vite manifest file.
/// </summary>
public interface IViteChunk
{
    /// <summary>
    /// Gets the relative path to the bundled output file.
    /// </summary>
    string File { get; init; }

    /// <summary>
    /// Gets the relative path to the source file (or null if not applicable).
    /// </summary>
    string Src { get; init; }

    /// <summary>
    /// Gets a value indicating whether this chunk is an entry point.
    /// </summary>
    bool IsEntry { get; init; }

    /// <summary>
    /// Gets the dynamic imports of this chunk.
    /// </summary>
    IEnumerable<string> DynamicImports { get; init; }

    /// <summary>
    /// Gets the CSS files associated with this chunk.
    /// </summary>
    IEnumerable<string> Css { get; init; }

    /// <summary>
    /// Gets the asset files (e.g., images, fonts) associated with this chunk.
    /// </summary>
    IEnumerable<string> Assets { get; init; }

    /// <summary>
    /// Gets a value indicating whether this is a dynamic entry (e.g., lazy-loaded).
    /// </summary>
    bool? IsDynamicEntry { get; init; }
    
    /// <summary>
    /// Gets the imports of this chunk.
    /// </summary>
    IEnumerable<string> Imports { get; init; }
}
