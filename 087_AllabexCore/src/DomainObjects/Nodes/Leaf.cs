using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A plain node of a tree of the application.
    /// </summary>
    [Serializable]
    public class Leaf : ILeaf
    {
        private readonly List<ILeaf> m_items = new List<ILeaf>();

        public Leaf()
        {
        }

        public Leaf(string name, string caption)
        {
            Name = name;
            Caption = caption;
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public string ImageKey { get; set; }

        public string Code { get; set; }

        public string Link { get; set; }

        public UINodeStyle NodeStyle { get; set; }

        public string Image { get; set; }

        public string SelectedImage { get; set; }

        public int Access { get; set; }

        public int Expand { get; set; }

        /// <summary>
        /// A tree shows the node as expandable before its nodes are loaded.
        /// </summary>
        public bool ShowExpansionIndicator { get; set; }

        public IList<ILeaf> Items
        {
            get { return m_items; }
        }

        public virtual bool HasItems
        {
            get { return m_items.Count > 0; }
        }

        public override string ToString()
        {
            return Caption ?? Name;
        }
    }
}
