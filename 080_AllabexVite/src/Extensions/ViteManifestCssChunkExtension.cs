using System.Collections.Generic;
using System.Linq;
using Allabex.Vite.Manifest;

namespace Allabex.Vite.Extensions;

/// <summary>
/// Provides extension methods for `ViteManifest` to retrieve css files
/// that should be imported.
/// </summary>
public static class ViteManifestCssChunkExtension
{
    /// <summary>
    /// Helps build utility for finding css chunk names and their imports.
    /// </summary>
    /// <param name="manifest">The manifest.</param>
    /// <param name="chunkName">The chunk to collect the css files for.</param>
    /// <returns>Css chunk names to be imported into a page.</returns>
    public static IEnumerable<string> GetRecursiveCssFiles(
        this IViteManifest manifest,
        string chunkName)
        => GetRecursiveCssFiles(manifest, chunkName, []);

    private static IEnumerable<string> GetRecursiveCssFiles(
        IViteManifest manifest,
        string chunkName,
        HashSet<string> processedChunks)
    {
        // Visited chunks are skipped so that import cycles end and shared imports are not walked
        // twice.
        if (processedChunks.Contains(chunkName))
        {
            return [];
        }

        var currentChunk = manifest[chunkName];

        // An unknown chunk or one without CSS starts from an empty set.
        var cssSet = new HashSet<string>(currentChunk?.Css ?? []);

        if (currentChunk?.Imports?.Any() is true)
        {
            // A chunk is marked visited only when it has imports. Leaf chunks may be read more
            // than once, but they add only their own CSS.
            processedChunks.Add(chunkName);

            foreach (var importedChunk in currentChunk.Imports)
            {
                var recursiveCss = GetRecursiveCssFiles(
                    manifest, importedChunk, processedChunks);

                cssSet.UnionWith(recursiveCss);
            }
        }

        // The set already holds each file once.
        return cssSet.Distinct();
    }
}
