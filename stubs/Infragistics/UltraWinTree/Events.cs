// Stands in for the events of Infragistics.Win.UltraWinTree (Infragistics WinForms, commercial, not available
// here): their handlers and arguments.
using System;

namespace Infragistics.Win.UltraWinTree
{
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class CancelableNodeEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }
}
