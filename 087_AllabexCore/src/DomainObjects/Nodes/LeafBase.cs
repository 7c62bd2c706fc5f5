using System;
using System.Collections.Generic;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A leaf of a menu or tree control built in code: its id, name, image, kind, check mark, the
    /// object it stands for (Tag) and the leaves below it.
    /// </summary>
    [Serializable]
    public class LeafBase : ILeafBase<LeafBase>
    {
        private readonly List<LeafBase> m_items = new List<LeafBase>();

        public int Id { get; set; }

        /// <summary>Id of the leaf this leaf is put under in a tree.</summary>
        public int ParentId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Image { get; set; }

        public string Color { get; set; }

        public bool Checked { get; set; }

        public LeafFont NodeFont { get; set; }

        /// <summary>Kind of the leaf (<see cref="Allabex.Core.NodeType"/>).</summary>
        public int NodeType { get; set; }

        /// <summary>Plug-in the leaf runs.</summary>
        public string PluginName { get; set; }

        /// <summary>The object the leaf stands for (a tool, a pair of dates ...).</summary>
        public object Tag { get; set; }

        public List<LeafBase> Items
        {
            get { return m_items; }
        }

        object Allabex.Core.ILeafBase<LeafBase>.Id
        {
            get { return Id; }
        }

        IList<LeafBase> Allabex.Core.Nodes.ITreeStruct<LeafBase>.Items
        {
            get { return m_items; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
