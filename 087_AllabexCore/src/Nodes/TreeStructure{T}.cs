using System;
using System.Collections.Generic;

namespace Allabex.Core.Nodes
{
    /// <summary>
    /// The top level of a tree of leaves of one kind (a context menu built from a toolbar, a list of
    /// periods ...).
    /// </summary>
    [Serializable]
    public class TreeStructure<T> : ITreeStruct<T>
    {
        private readonly List<T> m_items = new List<T>();

        public List<T> Items
        {
            get { return m_items; }
        }

        IList<T> ITreeStruct<T>.Items
        {
            get { return m_items; }
        }
    }
}
