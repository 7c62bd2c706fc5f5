using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Plugins;
using Allabex.Core.Tree;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.DbClient;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of the application's navigator: one per application
    /// (<see cref="GetInstance"/>), holding the navigator's tree, to which the add-ins append
    /// their branches; a node opened runs the task it names.
    /// </summary>
    public class NavigatorPresenter : ITaskArgumentsProvider
    {
        private static readonly object s_lock = new object();
        private static NavigatorPresenter s_instance;
        private INode<INavigationItem> m_openedNode;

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
        /// The navigator is opening (the add-ins start what they show in it).
        /// </summary>
        public event EventHandler Opening;

        /// <summary>
        /// The navigator's view is open (the add-ins append their branches).
        /// </summary>
        public event EventHandler<OutcomeOpenedEventArgs> Opened;

        /// <summary>
        /// The navigator has been read again (the view's «Обновить»; the add-ins append their branches again).
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// The data source the navigator's nodes come from.
        /// </summary>
        public DataSource DataSource { get; private set; }

        /// <summary>
        /// The navigator's view, once open.
        /// </summary>
        public INavigatorView View { get; private set; }

        /// <summary>
        /// Opens the navigator in <paramref name="view"/>, in the frame of
        /// <paramref name="viewContext"/>: its tree becomes the nodes of
        /// <paramref name="navigator"/> (from <paramref name="dataSource"/>); once the view is open,
        /// the branches the add-ins append are shown too.
        /// </summary>
        public void Open(INavigatorView view, DataSource dataSource, NavigationTreeOutcome navigator, Views.Abstract.ViewContext.ViewContext viewContext)
        {
            DataSource = dataSource;
            var opening = Opening;
            if (opening != null)
                opening(this, EventArgs.Empty);

            Tree.Clear();
            AppendBranch(null, navigator.Tree);
            var outcome = new TreeOutcome<INavigationItem> { Tree = Tree };
            View = view;
            View.NodeOpen += OnNodeOpen;
            View.ViewOutcomeEvent += OnViewOutcome;
            View.OutcomeInfo = new NavigatorModel { Outcome = outcome, SourceID = dataSource == null ? null : dataSource.Id.ToString() };
            DesktopViewExtender.Open(View, viewContext);

            var opened = Opened;
            if (opened != null)
            {
                opened(this, new OutcomeOpenedEventArgs(outcome));
                View.RefreshView(null);
            }
        }

        /// <summary>
        /// The view asks to reload: the user's nodes are read again from the navigator's data source,
        /// the add-ins told and the view redrawn (a failure is shown and logged, the nodes stay).
        /// </summary>
        private void OnViewOutcome(IBaseView sender, ViewEventArgs e)
        {
            if (!(e is ReloadingViewEventArgs))
                return;
            NavigationTreeOutcome navigator;
            try
            {
                var settings = ApplicationContext.Current.ConnectionSettings;
                var adapter = new NavigatorAdapter(new AdapterContext(DataSource, new DbAccessProvider()));
                navigator = adapter.LoadOutcomeAsync(new CommandArguments(DataSource), new NavigatorIdentifier(settings.ComplexMask, settings.UserName))
                    .GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Utils.ErrorHelper.ShowAndLogError("Ошибка при загрузке навигатора", ex);
                return;
            }
            Tree.Clear();
            AppendBranch(null, navigator.Tree);
            var updated = Updated;
            if (updated != null)
                updated(this, EventArgs.Empty);
            View.RefreshView(null);
        }

        /// <summary>
        /// Runs the task the opened node names, as a main menu item does (see
        /// <see cref="MainMenuPresenter.RunTask"/>), with the values of <see cref="GetArgumentValue"/>.
        /// </summary>
        private void OnNodeOpen(INavigatorView sender, NavigatorNodeOpenEventArgs e)
        {
            if (e.Node == null || e.Node.Data == null || string.IsNullOrEmpty(e.Node.Data.PluginName))
                return;
            m_openedNode = e.Node;
            try
            {
                MainMenuPresenter.RunTask(e.Node.Data, this);
            }
            finally
            {
                m_openedNode = null;
            }
        }

        /// <summary>
        /// Values of the navigator tasks' parameters: the navigator, the opened node, its id and code
        /// and the navigator's data source.
        /// </summary>
        public object GetArgumentValue(string argumentKey)
        {
            switch (argumentKey)
            {
                case "presenter":
                case "navigator":
                    return this;
                case "nodeItem":
                    return m_openedNode;
                case "node":
                    return m_openedNode == null ? null : m_openedNode.Data.NodeId;
                case "code":
                    return m_openedNode == null ? null : m_openedNode.Data.Code;
                case "dataSource":
                    return DataSource;
                default:
                    return null;
            }
        }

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
        /// Makes a folder named <paramref name="caption"/> under <paramref name="nodeItem"/> (null:
        /// at the top; <paramref name="node"/>: its id in the view) that the user of the navigator's
        /// data source is given, and shows it. <paramref name="mode"/> is what the task was given;
        /// no part shows what it selects, so it changes nothing.
        /// </summary>
        public void CreateFolder(INode<INavigationItem> nodeItem, string node, string caption, string mode)
        {
            var adapter = new NavigatorAdapter(new AdapterContext(DataSource, new DbAccessProvider()));
            var folder = adapter.CreateFolderAsync(new CommandArguments(DataSource), nodeItem == null ? null : nodeItem.Data.Link, caption, DataSource.UserName)
                .GetAwaiter().GetResult();
            var added = nodeItem == null ? Tree.AddChild(folder) : nodeItem.AddChild(folder);
            if (View != null)
                View.AddNode(added, node);
        }

        /// <summary>
        /// Renames <paramref name="nodeItem"/> (<paramref name="node"/>: its id in the view) to the
        /// name the user gives, starting from <paramref name="caption"/>; nothing when the user
        /// gives none or the same one.
        /// </summary>
        public void RenameNode(INode<INavigationItem> nodeItem, string node, string caption)
        {
            var name = View.QueryNodeName(caption);
            if (string.IsNullOrEmpty(name) || name == caption)
                return;
            var adapter = new NavigatorAdapter(new AdapterContext(DataSource, new DbAccessProvider()));
            adapter.RenameNodeAsync(new CommandArguments(DataSource), nodeItem.Data.Link, name).GetAwaiter().GetResult();
            nodeItem.Data.Name = name;
            View.RenameNode(node, name);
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
