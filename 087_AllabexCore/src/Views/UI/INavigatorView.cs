using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The view of the navigator: the tree of navigation nodes and its events.
    /// </summary>
    public interface INavigatorView : ITreeView
    {
        event ViewEventHandler<INavigatorView, NavigatorNodeEventArgs> AfterNodeActivate;

        event ViewEventHandler<INavigatorView, NavigatorRequestDataEventArgs> RequestData;

        event ViewEventHandler<INavigatorView, NavigatorNodeOpenEventArgs> NodeOpen;

        event ViewEventHandler<INavigatorView, NavigatorContextMenuCallEventArgs> ContextMenuCall;

        event ViewEventHandler<INavigatorView, NavigatorContextMenuClickEventArgs> ContextMenuClick;

        event ViewEventHandler<INavigatorView, NavigationItemDragDropEventArgs> NavigatorDragDrop;

        /// <summary>Marks every node with the code <paramref name="nodeCode"/> with <paramref name="suffix"/> (the count of new items).</summary>
        void AppendNodeText(string nodeCode, string suffix);

        /// <summary>The active node, or null.</summary>
        INode<INavigationItem> GetActiveNodeItem();

        /// <summary>Asks the user for a node's new name, starting from <paramref name="name"/>; null when he gives none.</summary>
        string QueryNodeName(string name);
    }
}
