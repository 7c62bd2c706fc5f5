using System;
using System.Data;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The buttons of a toolbar of an object's list or form (a table of buttons).
    /// </summary>
    [Serializable]
    public class ToolbarOutcome : IOutcome
    {
        public DataSet Data { get; set; }

        /// <summary>
        /// The buttons as a tree: groups of buttons hold their buttons as children.
        /// </summary>
        public Allabex.Core.DomainObjects.Abstract.TreeOutcome<Allabex.Core.DomainObjects.Nodes.INavigationItem> TreeOutcome { get; set; }

        /// <summary>
        /// The buttons' tree itself (the desktop views build their toolbars so); it is kept in
        /// <see cref="TreeOutcome"/>.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Allabex.Core.Tree.ITree<Allabex.Core.DomainObjects.Nodes.INavigationItem> Tree
        {
            get { return TreeOutcome == null ? null : TreeOutcome.Tree; }
            set { TreeOutcome = new Allabex.Core.DomainObjects.Abstract.TreeOutcome<Allabex.Core.DomainObjects.Nodes.INavigationItem> { Tree = value }; }
        }

        /// <summary>
        /// The toolbar has not changed since the time the caller gave, so the caller keeps its copy.
        /// </summary>
        public bool IsNotModified { get; set; }
    }
}
