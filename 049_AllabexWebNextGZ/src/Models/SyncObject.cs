/*
 * Pairs a link key and index with optional parent and child rows, and compares such objects by
 * their trimmed link.
 */
using System.Data;
using System.Collections.Generic;

namespace Allabex.WebNext.GZ.Models
{
    public class SyncObject
    {
        public string Link { get; set; }
        public DataRow Parent { get; set; } = null;
        public DataRow Child { get; set; } = null;
        public int Index { get; set; }
    }

    public class SyncObjectComparer : IEqualityComparer<SyncObject>
    {
        /// <summary>
        /// Equal only when the trimmed links match and both indexes are non-negative, so an index
        /// of -1 never matches, not even itself.
        /// </summary>
        public bool Equals(SyncObject x, SyncObject y) =>
            x != null && (x.Link.Trim().Equals(y.Link.Trim()) && x.Index >= 0 && !(y.Index < 0));

        public int GetHashCode(SyncObject obj) =>
            obj == null ? 0 : (obj.Link == null ? 0 : obj.Link.Trim().GetHashCode());
    }
}
