using System;
using System.Collections;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.SqlAdministrator.DomainObjects
{
    /// <summary>
    /// A node of the server navigator: its kind, its description, whether it has nodes below it
    /// and whether they were loaded, and the properties read from the server for it.
    /// </summary>
    [Serializable]
    public class NavigatorLeaf : Leaf
    {
        public NavigatorLeaf()
        {
            SqlAdminProperties = new Hashtable();
        }

        public NavigatorLeaf(string name, string description, SqlAdminNodeType nodeType, bool hasNodes)
            : base(name, description)
        {
            SqlAdminDescription = description;
            SqlAdminNodeType = nodeType;
            SqlAdminHasNodes = hasNodes;
            SqlAdminProperties = new Hashtable();
        }

        public SqlAdminNodeType SqlAdminNodeType { get; set; }

        /// <summary>
        /// Text shown for the node.
        /// </summary>
        public string SqlAdminDescription { get; set; }

        /// <summary>
        /// The node has nodes below it, which are loaded when it is expanded.
        /// </summary>
        public bool SqlAdminHasNodes { get; set; }

        /// <summary>
        /// Identifier of the object on the server (the analysis-services database id).
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// The nodes below this node were loaded.
        /// </summary>
        public bool SqlAdminNodesLoaded { get; set; }

        /// <summary>
        /// Properties of the server object the node stands for, by name.
        /// </summary>
        public Hashtable SqlAdminProperties { get; set; }

        public override bool HasItems
        {
            get { return SqlAdminHasNodes || base.HasItems; }
        }
    }
}
