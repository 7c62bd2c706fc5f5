using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// How the result of a command is cached: whether it may be, under which key, and the
    /// description the cached object is shown with.
    /// </summary>
    [Serializable]
    public class CachingAttributes
    {
        public CachingAttributes(bool isCaching)
        {
            IsCaching = isCaching;
        }

        public bool IsCaching { get; set; }

        /// <summary>
        /// Key the result is cached under; the command's arguments when empty.
        /// </summary>
        public string CacheKey { get; set; }

        public ObjectInfo ObjectInfo { get; set; }
    }
}
