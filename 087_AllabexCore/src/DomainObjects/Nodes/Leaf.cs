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

        // What a menu or tree control reads of the node: the name is its id, and the checked
        // state is flag 4 of Expand.
        object Allabex.Core.ILeafBase<ILeaf>.Id
        {
            get { return Name; }
        }

        string Allabex.Core.ILeafBase<ILeaf>.Color
        {
            get { return null; }
        }

        bool Allabex.Core.ILeafBase<ILeaf>.Checked
        {
            get { return (Expand & 4) != 0; }
            set { Expand = value ? Expand | 4 : Expand & ~4; }
        }

        LeafFont Allabex.Core.ILeafBase<ILeaf>.NodeFont
        {
            get { return null; }
        }

        int Allabex.Core.ILeafBase<ILeaf>.NodeType
        {
            get { return Allabex.Core.NodeType.Item; }
        }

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
