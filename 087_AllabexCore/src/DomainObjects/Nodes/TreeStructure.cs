using System;
using System.Collections.Generic;
using Allabex.Core.Nodes;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// The top level of a tree of nodes (a navigator or a menu).
    /// </summary>
    [Serializable]
    public class TreeStructure : ITreeStruct<ILeaf>
    {
        private readonly List<ILeaf> m_items = new List<ILeaf>();

        public IList<ILeaf> Items
        {
            get { return m_items; }
        }
    }
}
