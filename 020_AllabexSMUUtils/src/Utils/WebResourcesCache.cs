using System.Collections.Concurrent;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Keeps web resources (such as stylesheets) by their URI for the life of the process, so
    /// each one is fetched once.
    /// </summary>
    public static class WebResourcesCache
    {
        private static readonly ConcurrentDictionary<string, string> Resources = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The cached text of the resource, or the text fetched now (and kept when it is not empty).
        /// </summary>
        public static string GetResource(GetContent getContent, string uri)
        {
            string resource;
            if (Resources.TryGetValue(uri, out resource))
                return resource;

            resource = getContent(uri);
            if (!string.IsNullOrEmpty(resource))
                Resources[uri] = resource;
            return resource;
        }
    }
}
