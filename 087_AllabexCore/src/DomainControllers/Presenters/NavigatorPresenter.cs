using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of the application's navigator: one per application
    /// (<see cref="GetInstance"/>), holding the navigator's tree, to which the add-ins append
    /// their branches.
    /// </summary>
    public class NavigatorPresenter
    {
        private static readonly object s_lock = new object();
        private static NavigatorPresenter s_instance;

        protected NavigatorPresenter()
        {
            Tree = NodeTree<INavigationItem>.Provider.NewTree();
        }

        /// <summary>
        /// The navigator of the application, made on first use.
        /// </summary>
        public static NavigatorPresenter GetInstance()
        {
            lock (s_lock)
            {
                if (s_instance == null)
                    s_instance = new NavigatorPresenter();
                return s_instance;
            }
        }

        /// <summary>
        /// The navigator's tree.
        /// </summary>
        public ITree<INavigationItem> Tree { get; private set; }

        /// <summary>
        /// Appends the top nodes of <paramref name="branch"/> (with their children) under
        /// <paramref name="parent"/>; a null parent appends them at the top of the navigator.
        /// </summary>
        public void AppendBranch(INode<INavigationItem> parent, ITree<INavigationItem> branch)
        {
            if (parent == null)
                Tree.AddChildren(branch);
            else
                parent.AddChildren(branch);
        }

        /// <summary>
        /// The folder a node's items go to: the node itself if it is a folder, else the nearest
        /// folder above it; null if there is none.
        /// </summary>
        public static INode<INavigationItem> GetFolderNode(INode<INavigationItem> node)
        {
            while (node != null && !(node.Data != null && node.Data.IsFold))
                node = node.Parent;
            return node;
        }

        /// <summary>
        /// Whether items may be pasted (dropped) into <paramref name="node"/>: only into a folder
        /// node; otherwise <paramref name="message"/> tells why not.
        /// </summary>
        public static bool AllowPasteIntoNode(INode<INavigationItem> node, out string message)
        {
            message = null;
            if (node != null && node.Data != null && node.Data.IsFold)
                return true;
            message = "Вставка возможна только в каталог";
            return false;
        }
    }
}
