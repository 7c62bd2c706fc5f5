using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.DbClient;

namespace Allabex.Core.DomainControllers.UI
{
    /// <summary>
    /// Controller of the navigator of the main window: reads the navigator tree through its model,
    /// draws it in the navigator view and gives the plug-ins their arguments from the selected node.
    /// </summary>
    public abstract class NavigatorController
    {
        protected NavigatorModel m_model;

        /// <summary>
        /// Controller of the navigator's context menu (a <see cref="ContextMenuController{T}"/> of
        /// <see cref="ILeaf"/>), once <see cref="InitContextMenu"/> has made it.
        /// </summary>
        protected object m_contextMenuController;

        /// <summary>
        /// The navigator of the main window (an <see cref="ITreeViewUI"/> too).
        /// </summary>
        public INavigatorViewUI ViewUI { get; set; }

        public MainMenuController MainMenuController { get; set; }

        /// <summary>
        /// The navigator tree as last read.
        /// </summary>
        public ITreeStruct<ILeaf> Tree { get; private set; }

        protected abstract NavigatorModel CreateModel(ConnectionSettings connectionSettings);

        /// <summary>
        /// Makes the model of the navigator for the connection and sets its command.
        /// </summary>
        public void Initialize(ConnectionSettings connectionSettings, string sqlStatement)
        {
            m_model = CreateModel(connectionSettings);
            m_model.Configure(sqlStatement);
        }

        /// <summary>
        /// Reads the navigator tree (in the background of the start-up).
        /// </summary>
        public bool LoadTree(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            Tree = m_model.GetTree();
            result = Tree;
            return true;
        }

        /// <summary>
        /// Draws the tree read by <see cref="LoadTree"/> in the navigator view.
        /// </summary>
        public void DrawTree()
        {
            ((ITreeViewUI)ViewUI).DrawTree(Tree);
        }

        /// <summary>
        /// Makes the controller of the navigator's context menu over the menu view and component of
        /// the user interface.
        /// </summary>
        public void InitContextMenu(IContextMenuView<ILeaf> contextMenuView, object contextMenuComponent)
        {
            m_contextMenuController = new ContextMenuController<ILeaf>(contextMenuView, contextMenuComponent, GetArgumentValue) { Filter = Filter };
        }

        /// <summary>
        /// Builds the context menu for the node before it is shown.
        /// </summary>
        public void ShowContextMenu(ILeaf leaf)
        {
            LoadMenu(leaf);
        }

        /// <summary>
        /// Sets the items of the context menu for the node; the base has none.
        /// </summary>
        protected virtual void LoadMenu(ILeaf leaf)
        {
        }

        /// <summary>
        /// Whether a menu item is offered for the selected node; the base offers all.
        /// </summary>
        public virtual bool Filter(ILeaf item)
        {
            return true;
        }

        /// <summary>
        /// Reads the data of a plug-in node of the navigator; the base has none.
        /// </summary>
        public virtual bool GetNodePlugin(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            result = null;
            return true;
        }

        /// <summary>
        /// The value of a plug-in argument asked from the navigator; see
        /// <see cref="ReturnArgumentValueLeaf"/>.
        /// </summary>
        public virtual object GetArgumentValue(string argumentKey)
        {
            return ReturnArgumentValueLeaf(null, argumentKey);
        }

        /// <summary>
        /// The value of a plug-in argument for the node <paramref name="leaf"/>: "NAVIGATOR" is this
        /// controller, "NODE" the node, "CONTROLLER" the main menu controller; null for other names.
        /// </summary>
        protected object ReturnArgumentValueLeaf(ILeaf leaf, string argumentKey)
        {
            switch (argumentKey)
            {
                case "NAVIGATOR":
                    return this;
                case "NODE":
                    return leaf;
                case "CONTROLLER":
                    return MainMenuController;
                default:
                    return null;
            }
        }
    }
}
