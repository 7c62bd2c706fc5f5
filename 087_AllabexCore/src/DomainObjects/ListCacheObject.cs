using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// One cached document list of a database: the list's object code, the version of its cache
    /// and how many cache sessions it has.
    /// </summary>
    [Serializable]
    public class ListCacheObject
    {
        public ListCacheObject()
        {
        }

        public ListCacheObject(string code, int version, int count)
        {
            Code = code;
            Version = version;
            Count = count;
        }

        public string Code { get; set; }

        public int Version { get; set; }

        public int Count { get; set; }
    }
}
