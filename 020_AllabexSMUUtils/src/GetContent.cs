/*
 * Declares how a resource's text is fetched by its URI.
 */
namespace Allabex.SMU.Utils
{
    /// <summary>
    /// WebResourcesCache.GetResource keeps only non-empty results, so an empty one is fetched
    /// again.
    /// </summary>
    public delegate string GetContent(string uri);
}
