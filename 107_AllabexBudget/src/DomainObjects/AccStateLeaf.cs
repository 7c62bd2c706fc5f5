using System;
using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// An item of the menu of account state fields put into an expression: its id, name, full name,
    /// the field it stands for, and the hot key shown after the name (NumSpaces pads the names to one
    /// width so the hot keys line up).
    /// </summary>
    [Serializable]
    public class AccStateLeaf : ILeafBase<AccStateLeaf>
    {
        private readonly List<AccStateLeaf> m_items = new List<AccStateLeaf>();

        public object Id { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string Field { get; set; }

        public string HotKeyText { get; set; }

        /// <summary>Spaces put between the name and the hot key text.</summary>
        public int NumSpaces { get; set; }

        public string Image { get; set; }

        public string Color { get; set; }

        public bool Checked { get; set; }

        public Allabex.Core.LeafFont NodeFont { get; set; }

        /// <summary>Kind of the item (<see cref="Allabex.Core.NodeType"/>).</summary>
        public int NodeType { get; set; }

        public IList<AccStateLeaf> Items
        {
            get { return m_items; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
