using System;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Description of an object kept in the cache, as the user sees it in the cache tree.
    /// </summary>
    [Serializable]
    public class ObjectInfo
    {
        public string Title { get; set; }
    }
}
