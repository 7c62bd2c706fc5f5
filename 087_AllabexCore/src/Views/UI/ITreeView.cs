using System.Drawing;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A view with a navigation tree: its branches and nodes are changed by their ids.
    /// </summary>
    public interface ITreeView : IBaseView
    {
        void UpdateBranch(IEnumerableCollectionPair<INavigationItem> children, string parentNodeId, bool expandAfterUpdate);

        void AppendBranch(string parentNodeId, ITree<INavigationItem> branch);

        void AddNode(INode<INavigationItem> nodeItem, string parentNodeId);

        void ActivateNode(string nodeId);

        void ActivateNodeByLink(string link);

        void ActivateChildNode(string parentNodeId, int index);

        void RemoveNode(string nodeId);

        void RenameNode(string nodeId, string name);

        void ShiftNode(string nodeId, bool up);

        /// <summary>Sets the node's text; returns the text it had.</summary>
        string SetNodeText(string nodeId, string prefix, string text);

        /// <summary>Sets the node's colour; returns the colour it had.</summary>
        Color SetNodeColor(string nodeId, Color color);

        void SetNodeLoadingState(string nodeId, bool animate);
    }
}
