using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Tree;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using System.Drawing;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Вид просмотра объектов базы данных
    /// </summary>
    public class DbListView : TreeView, IDbListView 
    {
        protected override string ProfileKey => "DATABASE";

        protected override string IconName => "server";

        #region События
        /// <summary>
        /// Событие вызова контекстного меню
        /// </summary>
        public event ViewEventHandler<IDbListView, NavigatorContextMenuCallEventArgs> ContextMenuCall;
        /// <summary>
        /// Событие клика по элементу контекстного меню
        /// </summary>
        public event ViewEventHandler<IDbListView, NavigatorContextMenuClickEventArgs> ContextMenuClick;
        /// <summary>
        /// Событие открытия узла навигатора
        /// </summary>
        public event ViewEventHandler<IDbListView, NavigatorNodeOpenEventArgs> NodeOpen;
        /// <summary>
        /// Событие раскрытия узла навигатора
        /// </summary>
        public event ViewEventHandler<IDbListView, NavigatorBeforeExpandEventArgs> BeforeExpand;
        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор просмотра списка баз данных
        /// </summary>
        public DbListView() 
        {
            
        }

        public override void Draw(IViewState viewState) 
        {
            base.Draw(viewState);

            // The caption shows the server only once a data source is known; otherwise the caption
            // is left as it was.
            if (OutcomeInfo != null && OutcomeInfo.DataSource != null)
            {
                Text = string.Format("[{0}] - Управление", OutcomeInfo.DataSource.Connection.Server);
            }

            // Set after base.Draw, so the flag stays false whatever the base drawing does with it.
            IsTreeProfiled = false;
            
            // Раскрываем узел со списком баз данных
            var node = TreeUtils.GetNodeByCode(MainTree, "databases");
            // The databases branch may be absent from the tree; then nothing is expanded.
            if( node != null )
                node.Expanded = true;
        }

        /// <summary>
        /// Показать контекстное меню
        /// </summary>
        /// <param name="args">Аргументы события</param>
        public void ShowContextMenu(NavigatorContextMenuCallEventArgs args)
        {
            // A call for any node other than the active one is dropped without a menu, so the menu
            // always belongs to MainTree.ActiveNode, which the click handler later reads to build
            // its event.
            if( GetNodeById(args.NodeId) != MainTree.ActiveNode )
                return;

            var dialog = ContextMenuView<ILeaf>.Create();
            // Подписываемся на клик по пункту меню
            dialog.CallItemClicked += OnContextMenuItemClicked;
            try
            {
                dialog.Draw(args.Menu, args.Point.X, args.Point.Y, null);
            }
            catch
            {
                // If drawing fails, the handler is unhooked and the menu disposed before
                // rethrowing; on success the menu stays alive and is released only in
                // OnContextMenuItemClicked.
                dialog.CallItemClicked -= OnContextMenuItemClicked;
                dialog.Dispose();
                throw;                
            }            
        }

        /// <summary>
        /// Обновить вывод текста элемента дерева
        /// </summary>
        /// <param name="node">Элемент дерева</param>
        public void UpdateTextNode(INode<INavigationItem> node)
        {
            // Nodes are found by the Link of their data; if no tree node has that key, the text is
            // left unchanged.
            MonoTreeNode nd = MainTree.GetNodeByKey(node.Data.Link);
            if (nd != null)
            {
                nd.Text = node.Data.Name;
                // A null Color falls back to black. Color.FromName does not throw on an unknown
                // name; it yields a color with zero components, so such a node is drawn black too.
                nd.Override.NodeAppearance.ForeColor = node.Data.Color == null ? Color.Black : Color.FromName(node.Data.Color);
            }
        }

        /// <summary>
        /// Показать окно свойств базы данных
        /// </summary>
        /// <param name="database">Имя базы данных</param>
        /// <param name="property">Строка свойств</param>
        public void ShowDatabaseProperty(string database, string property) 
        {
            // The dialog is modal to the main form and disposed once it closes.
            using( var dialog = new HtmlForm(string.Format("Свойства базы данных [{0}]", database), property, false) )
                dialog.ShowDialog(CommonUI.MainForm);
        }

        /// <summary>
        /// Удалить узел (с потомками)
        /// </summary>
        /// <param name="node">Элемент дерева</param>
        public void RemoveFromNavigator(INode<INavigationItem> node)
        {
            // Removing the tree node also removes its children; an unknown Link is ignored.
            MonoTreeNode nd = MainTree.GetNodeByKey(node.Data.Link);
            if( nd != null )
                nd.Remove();
        }

        /// <summary>
        /// Добавить элемент дерева
        /// </summary>
        /// <param name="parent">Родительский элемент</param>
        /// <param name="node">Вставляемый элемент</param>
        public void InsertIntoNavigator(INode<INavigationItem> parent, INode<INavigationItem> node)
        {
            MonoTreeNode pnd = MainTree.GetNodeByKey( parent.Data.Link );
        }

        /// <summary>
        /// Окно подтверждения, запускающее капчу
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        /// <returns>Код результата диалога</returns>
        public bool ShowCaptcha(string message)
        {
            // Only an OK result counts as confirmation; any other way of closing the dialog
            // returns false.
            using( CaptchaForm dialog = new CaptchaForm("Внимание", message) )
                return dialog.ShowDialog(this) == MonoDialogResult.OK;
        }
        #endregion

        public override void BuildUltraTree()
        {
            base.BuildUltraTree();
            // Разворачиваем узел, в который встроен навигатор (типа "базы данных" (10001))
            foreach (MonoTreeNode n in MainTree.Nodes)
            {
                // Every top-level node's Tag must be an INode<INavigationItem> whose Data is a
                // SqlAdminNavigationItem, otherwise the cast throws. Only the first node of type
                // 10001 is expanded.
                if ((int)((SqlAdminNavigationItem)((INode<INavigationItem>)n.Tag).Data).SqlAdminNodeType == 10001)
                {
                    n.Expanded = true;
                    break;
                }
            }
        }

        #region Обработчики дерева

        #region Открытие узла

        /// <summary>
        /// Вызов обработчика открытия узла навигатора
        /// </summary>
        /// <param name="node">Открываемый узел</param>
        protected override void OpenNode(MonoTreeNode node)
        {
            if (NodeOpen != null)
            {
                NodeOpen(this, new NavigatorNodeOpenEventArgs((INode <INavigationItem>)node.Tag, TreeUtils.GetNodeId(node)));
            }
        }
        #endregion

        #region Действия с формами
        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            base.OnFormClosed(e);
        }
        #endregion

        #region Обработчики вызова событий главного дерева
        /// <summary>
        /// Обработчик события перед раскрытием узла дерева
        /// </summary>
        private void OnMainTreeBeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            // The expanding node is made active and selected first, so handlers of BeforeExpand
            // and later context menu calls see it as the current node.
            MainTree.ActiveNode = e.TreeNode;
            e.TreeNode.Selected = true;
            if (BeforeExpand != null)
            {
                NavigatorBeforeExpandEventArgs args = new NavigatorBeforeExpandEventArgs
                {
                    NavigationNodeItem = (INode<INavigationItem>)e.TreeNode.Tag,
                    NodeId = TreeUtils.GetNodeId(e.TreeNode)
                };

                BeforeExpand(this, args);
                // A subscriber can veto the expansion through args.Cancel; with no subscriber the
                // node always expands.
                e.Cancel = args.Cancel;
            }
        }

        /// <summary>Обработчик на вызов контекстного меню</summary>
        /// <param name="node">Выбранный узел по которому произошел клик</param>
        /// <param name="x">Координата Х точки клика</param>
        /// <param name="y">Координата Y точки клика</param>
        protected override void CallContextMenu(MonoTreeNode node, int x, int y)
        {
            // Вызываем контекстное меню, только если событие было подписано
            if (ContextMenuCall != null)
            {                
                // The menu position comes from the current cursor position, not from the x and y
                // passed in, so the point is in the same coordinates MonoCursor reports.
                int curX = MonoCursor.Position.X;
                int curY = MonoCursor.Position.Y;

                var args = new NavigatorContextMenuCallEventArgs((INode<INavigationItem>)node.Tag, GetIdByNode(node), new Point(curX, curY));
                ContextMenuCall(this, args);
            }
        }

        /// <summary>
        /// Обработчик клика по пункту контекстного меню
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void OnContextMenuItemClicked(object sender, ViewEventArgs<ILeaf> e)
        {
            // The sender is the menu created in ShowContextMenu; it unsubscribes and disposes
            // itself on the first click, so each menu raises at most one ContextMenuClick.
            ContextMenuView<ILeaf> dialog = (ContextMenuView<ILeaf>)sender;
            dialog.CallItemClicked -= OnContextMenuItemClicked;
            dialog.Dispose();
            if (ContextMenuClick != null)
                ContextMenuClick(this, new NavigatorContextMenuClickEventArgs((INode<INavigationItem>)MainTree.ActiveNode.Tag, GetIdByNode(MainTree.ActiveNode), e.Data));
        }
        #endregion

        #endregion

    }
}
