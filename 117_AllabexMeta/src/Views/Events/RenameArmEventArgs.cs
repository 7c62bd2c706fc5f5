using System;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// An ARM was renamed in the tree: its node and its new name.
    /// </summary>
    public class RenameArmEventArgs : EventArgs
    {
        public INode<INavigationItem> NodeItem { get; set; }

        public string NewName { get; set; }
    }
}
