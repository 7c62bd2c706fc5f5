using System.Collections.Concurrent;

namespace Allabex.SMEV.Utils.Web;

/// <summary>
/// Keeps web resources (such as WSDL descriptions) by their URI for the life of the process, so
/// each one is fetched once.
/// </summary>
public static class WebResourcesCache
{
    private static readonly ConcurrentDictionary<string, string> Resources = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// The cached text of the resource, or the text fetched now (and kept when it is not empty).
    /// </summary>
    public static async Task<string> GetResourceAsync(Func<string, Task<string>> getResourceAsync, string uri)
    {
        if (Resources.TryGetValue(uri, out var resource))
            return resource;

        resource = await getResourceAsync(uri).ConfigureAwait(false);
        if (!string.IsNullOrEmpty(resource))
            Resources[uri] = resource;
        return resource;
    }
}
