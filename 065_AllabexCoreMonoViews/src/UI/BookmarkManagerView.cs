/*
 * Shows a bookmark tree in a dialog and lets the user search it, rename, delete and reorder
 * entries, add folders and separators, and import or export bookmarks. Draw takes the data tree
 * from the view state and wraps it under a synthetic top item keyed MY_BOOKMARKS_KEY
 * (CreateRootNode). BuildTree then rebuilds every UI node from that wrapper, keeping expanded
 * folders by key. GetItemNode maps a UI node back to its data node by Code. Some edits change data
 * nodes directly, while others only raise OperationBookmarkManager with a BookmarkManagerEnum code
 * for the subscriber to carry out. EnableToolButton recomputes which toolbar buttons apply to the
 * active node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.Constants;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.JSON;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Nodes;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Bookmark;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Представление менеджера закладок.
    /// </summary>
    public class BookmarkManagerView : NestedFormView, IBookmarkManagerView
    {
        #region Поля

        /// <summary>
        /// Корневая папка закладок.
        /// </summary>
        private const string MY_BOOKMARKS = @"Мои закладки";
        /// <summary>
        /// Code of the synthetic top item. Code tests it by prefix (StartsWith), so any key or code
        /// beginning with this text is handled as the top folder. Such a node cannot be deleted or
        /// renamed, and GetItemNode maps it to Tree.Root.
        /// </summary>
        private const string MY_BOOKMARKS_KEY = "MY_BOOKMARKS";

        /// <summary>
        /// Элемент управления для отображения закладок в дереве.
        /// </summary>
        private MonoTree m_ultraTree;
        /// <summary>
        /// Панель инструментов.
        /// </summary>
        private ToolbarsManager m_toolbar;

        /// <summary>
        /// Текстовое окно для ввода параметров поиска.
        /// </summary>
        private MonoTextEditor m_searchTextEditor;
        /// <summary>
        /// Кнопка запуска окна поиска.
        /// </summary>
        private MonoEditorButton m_searchButton;
        /// <summary>
        /// Выбранный в дереве элмент.
        /// </summary>
        private MonoTreeNode m_selectNode;
        /// <summary>
        /// Объект поиска в структуре дерева.
        /// </summary>
        private NodeSearcher m_nodeSearcher;
        /// <summary>
        /// Структура в памяти.
        /// </summary>
        private ITree<INavigationItem> m_root;
        /// <summary>
        /// Список элементов контекнтого меню.
        /// </summary>
        private ContextMenuView<ILeaf> m_contextMenu;
        /// <summary>
        /// Список свернутых папок.
        /// </summary>
        private readonly List<MonoTreeNode> m_nodesExpanded = new List<MonoTreeNode>();
        /// <summary>
        /// Критерии поиска.
        /// </summary>
        private string m_searchText;
        /// <summary>
        /// Название системы.
        /// </summary>
        private string m_appName;

        /// <summary>
        /// Controls created by InitializeComponent. Initialize copies ultraTree, utmBookmarkManager
        /// and txtSearch into the m_ fields that the rest of the class uses. btnCancel closes the
        /// form through its Cancel dialog result.
        /// </summary>
        private MonoTree ultraTree;
        private MonoButton btnCancel;
        private ToolbarsManager utmBookmarkManager;
        private MonoTextEditor txtSearch;
        private KSPanel ksPanel1;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;

        /// <summary>
        /// Контейнер компонентов.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор.
        /// </summary>
        public BookmarkManagerView()
        {
            // This must run first, because Initialize reads ultraTree, txtSearch and
            // utmBookmarkManager, and it adds tools and a search button to them.
            InitializeComponent();

            Initialize();
        }

        #endregion

        #region События, объявленные в интерфейсе IBookmarkManagerView

        /// <summary>
        /// Событие для операций с закладками менеджера (создание, удаление, импорт/экспорт и т.д.).
        /// </summary>
        public event EventHandler<BookmarkManagerEventArgs> OperationBookmarkManager;
        /// <summary>
        /// Событие для операций с закладками в менеджере.
        /// </summary>
        public event EventHandler<BookmarkEventArgs> OperationBookmark;

        /// <summary>
        /// Cтруктура в памяти
        /// </summary>
        public ITree<INavigationItem> Tree { get; set; }

        #endregion

        #region Методы, открытые в материнском классе (BaseView)

        /// <summary>
        /// Отрисовывает данные.
        /// </summary>
        /// <param name="viewState">Состояние менеджера закладок.</param>
        public override void Draw(IViewState viewState)
        {
            // The window icon is loaded from the "allabex" resource image each time the view is
            // drawn.
            Icon = ResourceProvider.ResourceProvider.LoadIconFromImage("allabex");
            Text = "Менеджер закладок";
            // The cast assumes a BookmarkManagerViewState; any other state type throws
            // InvalidCastException. Tree must be set before CreateRootNode, which attaches it
            // under the synthetic item.
            Tree = ((BookmarkManagerViewState) viewState).Tree;
            CreateRootNode();
            BuildTree();
            // Nodes[0] is treated throughout the class as the top folder. Expanding it keeps the
            // first level of bookmarks visible after every full rebuild.
            m_ultraTree.Nodes[0].Expanded = true;
            base.Draw(viewState);
        }

        #endregion

        #region Обработчик ввода

        /// <summary>
        /// Обработчик нажатия клавиши в объекте m_ultraTree.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_ultraTree_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Delete removes the active entry and stops there. Every other key goes on to the
            // search handler, so Enter, F3 and Escape also work while the tree has focus.
            if (e.KeyCode == MonoKeys.Delete)
            {
                Delete();

                return;
            }

            m_searchTextEditor_KeyDown(sender, e);
        }

        /// <summary>
        /// Событие нажатия на клавишу в m_searchTextControl.
        /// </summary>
        /// <param name="sender">Объект отправитель.</param>
        /// <param name="e">Аргумент события.</param>
        private void m_searchTextEditor_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Enter and F3 do the same thing. They search onward from the active node for
            // m_searchText, which only FindItem updates. If nothing matches, the current node is
            // activated again, so focus stays where it was.
            switch (e.KeyCode)
            {
                case MonoKeys.Enter:
                    {
                        MonoTreeNode node = m_ultraTree.ActiveNode;
                        MonoTreeNode findNode = m_nodeSearcher.FindByText(node, m_searchText, true);
                        TreeUtils.ActivateNode(m_ultraTree, findNode ?? node);
                    }
                    break;
                case MonoKeys.F3:
                    {
                        MonoTreeNode node = m_ultraTree.ActiveNode;
                        MonoTreeNode findNode = m_nodeSearcher.FindByText(node, m_searchText, true);
                        TreeUtils.ActivateNode(m_ultraTree, findNode ?? node);
                    }
                    break;
                case MonoKeys.Escape:
                    // Clearing the text raises TextChanged, and its empty-text branch resets the
                    // box colour. m_searchText keeps its previous value, because FindItem is not
                    // called for empty text.
                    m_searchTextEditor.Text = "";
                    break;
            }
        }

        /// <summary>
        /// Событие при изменении текста поиска.
        /// </summary>
        /// <param name="sender">Объект отправитель.</param>
        /// <param name="e">Аргумент события.</param>
        private void m_searchText_TextChanged(object sender, EventArgs e)
        {
            // The cast relies on this handler being attached only to the search editor. Empty text
            // just removes the no-match highlight instead of searching.
            if (((MonoTextEditor) sender).Text.Length == 0)
            {
                m_searchTextEditor.Appearance.BackColor = Color.Empty;
            }
            else
            {
                FindItem();
            }
        }

        /// <summary>
        /// Попадание курсора мыши в область m_ultraTree.
        /// Обработка нажатия правой чопки мыши.
        /// </summary>
        /// <param name="sender">Объект отправитель.</param>
        /// <param name="e">Аргумент события.</param>
        private void m_ultraTree_Click(object sender, EventArgs e)
        {
            // The cast assumes the tree delivers MonoMouseEventArgs for Click; another argument
            // type would throw.
            var mouseEventArgs = (MonoMouseEventArgs) e;

            if (mouseEventArgs.Button == MonoMouseButtons.Right)
            {
            }
        }

        /// <summary>
        /// Проверяет возможноность редактирования наименования.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_ultraTree_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            // GetItemNode reads Tag.Data.Code, so the edited node must carry a data node in Tag
            // even when the edit is cancelled afterwards.
            INode<INavigationItem> node = GetItemNode(e.TreeNode);

            // A node without a parent is the synthetic top folder, and its label is fixed.
            if (e.TreeNode.Parent == null)
            {
                e.Cancel = true;
            }
            else
            {
                // Separators, shown as "---", are never editable. Other entries are editable when
                // they are user items, or when they sit directly under the top folder. For
                // example, a non-user bookmark inside a user folder keyed "F1" is cancelled, but
                // the same bookmark directly under the top folder may be renamed.
                if (node != null && e.TreeNode.Text != "---")
                    if (((BookmarkItem) node.Data).UserItem || e.TreeNode.Parent.Key.StartsWith(MY_BOOKMARKS_KEY))
                    {
                        e.Cancel = false;

                        return;
                    }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Переименовывает в структуре данных закладку.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_ultraTree_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            // The data node is taken from the active node, not from e.TreeNode. This relies on the
            // edited label belonging to the active node.
            var tree = (MonoTree) sender;
            INode<INavigationItem> itemNode = GetItemNode(tree.ActiveNode);

            // An unknown node, or a label that did not change, returns early so that no Refresh
            // event is raised.
            if (itemNode == null || itemNode.Data.Name == e.TreeNode.Text)
            {
                return;
            }

            // The new name is written straight into the shared data item. The Refresh event that
            // follows tells the subscriber the data changed.
            itemNode.Data.Name = e.TreeNode.Text;
            RefreshToolbar();
        }

        /// <summary>
        /// Открывает элемент (папку) дерева.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_ultraTree_AfterActivate(object sender, NodeEventArgs e)
        {
            // Keeps the active node selected and recomputes the toolbar state for it on every
            // activation.
            m_ultraTree.ActiveNode.Selected = true;
            EnableToolButton(m_ultraTree.ActiveNode);
        }

        /// <summary>
        /// Открывает элемент (папку) дерева.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_ultraTree_DoubleClick(object sender, EventArgs e)
        {
            // Nothing happens when no node is active or the node carries no data node.
            if (m_ultraTree.ActiveNode == null)
                return;
            INode<INavigationItem> node = (INode<INavigationItem>) m_ultraTree.ActiveNode.Tag;

            if (node == null)
                return;
            // The Tag is read directly rather than through GetItemNode, so the top folder yields
            // its own synthetic item, not Tree.Root.
            BookmarkItem bookmarkItem = (BookmarkItem) node.Data;

            // Only items that are not user items are activated. A double-click on a user item does
            // not raise Activate.
            if ((OperationBookmarkManager != null) && (bookmarkItem != null) && !bookmarkItem.UserItem)
            {
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Activate)
                                            { Item = bookmarkItem });
            }
        }

        /// <summary>
        /// Обработчик при нажатии на элемент панели.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_toolbar_ToolClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Добавляет разделитель
        /// </summary>
        private void AddSeparator()
        {
            // Asks the subscriber to add a child of type Separator under the data node of the
            // active entry. GetItemNode needs an active node with a Tag here.
            if (OperationBookmarkManager != null)
            {
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddChildBookmarkItem)
                                            {
                                                Node = GetItemNode(m_ultraTree.ActiveNode),
                                                ItemType = BookmarkItemType.Separator
                                            });
            }
        }

        /// <summary>
        /// Опускает закладку в дереве.
        /// </summary>
        private void NodeDown()
        {
            // Moves the data node one place down. The UI node itself is not moved here;
            // m_selectNode only keeps the same UI node active and selected afterwards.
            if (m_ultraTree.ActiveNode == null)
                return;
            m_selectNode = m_ultraTree.ActiveNode;
            INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);

            if (node != null)
                node.MoveToNext();
            m_selectNode.GetSibling(MonoTreeNode.NodePosition.Next);
            m_ultraTree.ActiveNode = m_selectNode;
            m_selectNode.Selected = true;
            // The button state is recomputed before the Refresh event goes to the subscriber.
            EnableToolButton(m_ultraTree.ActiveNode);
            RefreshToolbar();
        }

        /// <summary>
        /// Поднимает закладку в дереве.
        /// </summary>
        private void NodeUp()
        {
            // Mirror of NodeDown: the data node moves one place up, and the same UI node stays
            // active and selected.
            if (m_ultraTree.ActiveNode == null)
                return;

            m_selectNode = m_ultraTree.ActiveNode;
            INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);

            if (node != null)
                node.MoveToPrevious();
            MonoTreeNode prevNode = m_selectNode.GetSibling(MonoTreeNode.NodePosition.Previous);
            if (prevNode != null)
            { }

            m_ultraTree.ActiveNode = m_selectNode;
            m_selectNode.Selected = true;
            EnableToolButton(m_ultraTree.ActiveNode);
            RefreshToolbar();
        }

        /// <summary>
        /// Добавляет в структуру папку с закладками.
        /// </summary>
        private void AddUserFolder()
        {
            // From the top folder, the request goes out with Root = true and Tree.Root as the
            // parent. From any other entry it carries Root = false and that entry's data node.
            if (m_ultraTree.ActiveNode == null)
                return;

            if (m_ultraTree.ActiveNode.Key.StartsWith(MY_BOOKMARKS_KEY))
            {
                OperationBookmarkManager?.Invoke(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddRootBookmarkItem) {Root = true, Node = Tree.Root});
            }
            else
            {
                OperationBookmarkManager?.Invoke(this,
                    new BookmarkManagerEventArgs(BookmarkManagerEnum.AddRootBookmarkItem)
                    {
                        Root = false,
                        Node = GetItemNode(m_ultraTree.ActiveNode)
                    });
            }
        }

        /// <summary>
        /// Добавляет в структуру папку с закладками.
        /// </summary>
        private void AddUserSubFolder()
        {
            // Unlike AddUserFolder, this always sends Root = true, with the active entry's data
            // node as the target.
            if (m_ultraTree.ActiveNode == null)
                return;

            if (OperationBookmarkManager != null)
            {
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddRootBookmarkItem)
                                            { Root = true, Node = GetItemNode(m_ultraTree.ActiveNode) });
            }
        }

        /// <summary>
        /// Добавляет узел в дерево.
        /// </summary>
        /// <param name="node">Добавляемой узел.</param>
        public void AddNode(INode<INavigationItem> node)
        {
            // The whole wrapper and UI tree are rebuilt from Tree, so the node passed in is
            // expected to be in Tree already.
            CreateRootNode();
            BuildTree();

            // The search starts at the top folder and compares Codes without regard to case. If no
            // UI node matches, the active node stays as BuildTree left it.
            MonoTreeNode findNode = NodeSearcher.FindFirstNode(m_ultraTree.Nodes[0], node, NodeComparerByCode);
            if (findNode != null)
            {
                m_ultraTree.ActiveNode = findNode;
                m_ultraTree.ActiveNode.Selected = true;
                RefreshToolbar();
            }
        }

        /// <summary>
        /// Cравнение коллекций по ключу (Code).
        /// </summary>
        /// <param name="node">Коллекция в дереве.</param>
        /// <param name="item">Сравниваемая коллекция.</param>
        /// <returns>Возвращает результат сравнения</returns>
        private bool NodeComparerByCode(MonoTreeNode node, object item)
        {
            // Both arguments must be INode<INavigationItem>: the first taken from the UI node's
            // Tag. The comparison ignores case, so "Folder1" matches "FOLDER1". GetItemNode, by
            // contrast, compares Codes exactly.
            return string.Compare(((INode<INavigationItem>) node.Tag).Data.Code, ((INode<INavigationItem>) item).Data.Code, true) == 0;
        }

        /// <summary>
        /// Обновляет дерево.
        /// </summary>
        public void RefreshTree()
        {
            // Same rebuild as Draw, without resetting the icon or taking a new view state. It uses
            // whatever Tree currently holds.
            CreateRootNode();
            BuildTree();

            m_ultraTree.Nodes[0].Expanded = true;

            // The selection and button state are applied again here, because a rebuild can leave
            // an active node without the matching toolbar state.
            if (m_ultraTree.ActiveNode != null)
            {
                m_selectNode = m_ultraTree.ActiveNode;
                m_ultraTree.ActiveNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);
            }
        }

        /// <summary>
        /// Отображает контекстное меню элемента дерева.
        /// </summary>
        /// <param name="modelMenu">Модель контекстного меню.</param>
        public void ShowContextMenu(TreeStructure modelMenu)
        {
            // The menu model comes from the caller. Clicks on its items arrive in
            // m_contextMenu_CallItemClicked by item Code.
            m_contextMenu.Build(modelMenu);
        }

        /// <summary>
        /// Выполняется, когда изменился размер иконок панели инструментов.
        /// </summary>
        /// <param name="size">Новый размер iконок.</param>
        public void ToolbarsImagesSizeChanged(bool size)
        {
            // Only the vertical position changes. false puts the search box at y = 3 and true at y
            // = 10, and the X coordinate is kept.
            m_searchTextEditor.Location = size == false ? new Point(m_searchTextEditor.Location.X, 3) : new Point(m_searchTextEditor.Location.X, 10);

        }

        #endregion

        #region Методы обработки команд контекстного меню

        /// <summary>
        /// Удаляет закладку из дерева.
        /// </summary>
        private void Delete()
        {
            // With no active entry there is nothing to remove.
            if (m_ultraTree.ActiveNode == null)
            {
                return;
            }

            try
            {
                // The top folder is never deleted. Delete just moves the selection back to it and
                // refreshes the buttons. DataKey holds the same Code as Key, because BuildTree
                // sets both.
                if (m_ultraTree.ActiveNode.DataKey.ToString().StartsWith(MY_BOOKMARKS_KEY))
                {
                    m_ultraTree.Nodes[0].Selected = true;
                    m_ultraTree.ActiveNode = m_ultraTree.Nodes[0];
                    EnableToolButton(m_ultraTree.ActiveNode);

                    return;
                }

                // The data node is removed before the UI node. If GetItemNode finds no data node,
                // only the visible entry goes.
                INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);

                if (node != null)
                    node.Remove();
                m_ultraTree.ActiveNode.Remove();

                // After removal the tree may leave no active node. The top folder then becomes
                // active, so later commands always have a target.
                if (m_ultraTree.ActiveNode == null)
                {
                    m_ultraTree.Nodes[0].Selected = true;
                    m_ultraTree.ActiveNode = m_ultraTree.Nodes[0];
                    EnableToolButton(m_ultraTree.ActiveNode);
                }
                RefreshToolbar();
            }
            catch
            {
                // Any exception rebuilds the UI from the data tree and sends Refresh. The view
                // then matches the data again, even after the data node was already removed.
                RefreshTree();

                if (OperationBookmarkManager != null)
                    OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Refresh));
            }
        }

        /// <summary>
        /// Удаляет все закладки из дерева.
        /// </summary>
        private void DeleteAll()
        {
            // Each pass removes the first child of the top folder, both from the data and from the
            // view, until the folder is empty. The loop ends because every pass removes one UI
            // child, even when no data node was found.
            while (m_ultraTree.Nodes[0].Nodes.Count > 0)
            {
                INode<INavigationItem> node = GetItemNode(m_ultraTree.Nodes[0].Nodes[0]);

                if (node != null)
                    node.Remove();
                m_ultraTree.Nodes[0].Nodes[0].Remove();
            }

            // After clearing, the top folder becomes the active and selected node, and the buttons
            // are recomputed for it.
            RefreshToolbar();
            m_ultraTree.Nodes[0].Selected = true;
            m_ultraTree.ActiveNode = m_ultraTree.Nodes[0];
            EnableToolButton(m_ultraTree.ActiveNode);
        }

        #endregion

        #region Построение и работа контекстного меню для корневой папки

        /// <summary>
        /// Составляет структуру контекстного меню для корневой папки.
        /// </summary>
        private void CreateRootContextMenu()
        {
            // Builds a two-item menu for the top folder. Its Codes, BOOKMARK_TREE_COLLAPSE and
            // BOOKMARK_TREE_EXPAND, are handled locally in m_contextMenu_CallItemClicked.
            var modelMenu = new TreeStructure();
            ILeaf menuItem;

            menuItem = new Leaf
            {
                Code = "BOOKMARK_TREE_COLLAPSE",
                PluginName = "Allabex.Core.Plugins.DesktopCreatePlugin@Allabex.Core.Plugins.dll",
                Name = @"Свернуть",
                Image = "treecollapse"
            };
            modelMenu.Items.Add(menuItem);

            menuItem = new Leaf
            {
                Code = "BOOKMARK_TREE_EXPAND",
                PluginName = "Allabex.Core.Plugins.DesktopCreatePlugin@Allabex.Core.Plugins.dll",
                Name = @"Развернуть",
                Image = "treeexpand"
            };
            modelMenu.Items.Add(menuItem);

            m_contextMenu.Build(modelMenu);
        }

        /// <summary>
        /// Обработчик события при нажатии на пункт в контекстном меню
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void m_contextMenu_CallItemClicked(object sender, ViewEventArgs<ILeaf> e)
        {
            // This needs an active node. Its Tag is read directly, so the top folder gives its
            // synthetic item here.
            INode<INavigationItem> node = (INode<INavigationItem>) m_ultraTree.ActiveNode.Tag;

            if (node == null)
                return;

            BookmarkItem item = (BookmarkItem) node.Data;
            string command = e.Data.Code;

            // Known Codes are handled inside the view. ERROR_CONTEXT_MENU is ignored. Any other
            // Code is sent to the subscriber as Show, together with the item and the clicked menu
            // leaf.
            switch (command)
            {
                case "BOOKMARK_OPEN":
                    // As with a double-click, opening is only requested for items that are not
                    // user items.
                    if ((OperationBookmarkManager != null) && (item != null) && (!item.UserItem))
                    {
                        OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Activate) {Item = item});
                    }
                    break;
                case "BOOKMARK_ADD_FOLDER":
                    AddUserFolder();
                    break;
                case "BOOKMARK_ADD_SUBFOLDER":
                    AddUserSubFolder();
                    break;
                case "BOOKMARK_DELETE":
                    Delete();
                    break;
                case "BOOKMARK_PROPERTY":
                    PropertyForm();
                    break;
                case "BOOKMARK_TREE_COLLAPSE":
                    // After collapsing everything, the top folder is expanded again, so its first
                    // level stays visible.
                    m_ultraTree.CollapseAll();
                    m_ultraTree.Nodes[0].Expanded = true;
                    break;
                case "BOOKMARK_TREE_EXPAND":
                    m_ultraTree.ExpandAll();
                    break;
                case "BOOKMARK_SHOW_TO_NAVIGATOR":
                    ShowToNavigator();
                    break;
                case "ERROR_CONTEXT_MENU":
                    break;
                default:
                    if (OperationBookmarkManager != null)
                    {
                        OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Show) {Item = item, ItemContextMenu = e.Data});
                    }
                    break;
            }
        }

        /// <summary>
        /// Показывает узел в дереве навигации.
        /// </summary>
        private void ShowToNavigator()
        {
            // The event carries the item of the mapped data node. For the top folder that is
            // Tree.Root's item.
            if (m_ultraTree.ActiveNode == null)
                return;
            if (OperationBookmarkManager != null)
            {
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ShowToNavigator)
                                            { Item = GetItemNode(m_ultraTree.ActiveNode).Data });
            }
        }

        private void ultraTree_SelectionDragStart(object sender, EventArgs e)
        {
            // The drag payload is an array holding the tree's node collection, the Separator item
            // type and the tree's hash code, and it is offered as a Link effect.
            m_ultraTree.DoDragDrop(new object[] { m_ultraTree.Nodes, BookmarkItemType.Separator, m_ultraTree.GetHashCode() }, MonoDragDropEffects.Link);
        }

        private void ultraTree_DragOver(object sender, MonoDragEventArgs e)
        {
            
        }

        private void ultraTree_DragDrop(object sender, MonoDragEventArgs e)
        {
            
        }

        #endregion

        #region Выгрузка, экспорт, загрузка, импорт

        /// <summary>
        /// Экспортирует закладки в базу данных.
        /// </summary>
        private void ExportToBase()
        {
            // Sends the inherited OutcomeInfo with the request, so the subscriber can report the
            // result of the export.
            if (OperationBookmarkManager != null)
            {
                OperationBookmarkManager(this,
                                            new BookmarkManagerEventArgs(BookmarkManagerEnum.ExportBookmarkInDB)
                                                {
                                                    OutcomeInfo = OutcomeInfo
                                                });
            }
        }

        /// <summary>
        /// Импортирует закладки в базу данных.
        /// </summary>
        private void ImportFromBase()
        {
            // Importing from the database is left entirely to the subscriber. The view rebuilds
            // only when it is told to.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ImportBookmarkFromDb));
        }

        /// <summary>
        /// Экспортирует закладки в файл.
        /// </summary>
        private void ExportToFile()
        {
            // The suggested file name and the title both use the application name that Initialize
            // read from SystemSettings.
            var dlG = new SaveFileDialog
                          {
                              DefaultExt = "bookmark",
                              Filter = string.Format("Закладки (*.{0})|*{0}|Все файлы(*.*)|*.*", "bookmark"),
                              FileName = m_appName,
                              Title = string.Format("Экспортирование закладок {0}", m_appName)
                          };

            if (dlG.ShowDialog() == MonoDialogResult.OK)
            {
                try
                {
                    // The file already on disk is copied, not the in-memory tree. For an
                    // application name "Demo" the source is "Demo.bookmark" in
                    // DesktopSettings.DesktopPath. An existing target file is overwritten.
                    string fileName = string.Format("{0}.{1}", m_appName, "bookmark");
                    File.Copy(Path.Combine(DesktopSettings.DesktopPath, fileName), dlG.FileName, true);
                }
                catch (Exception ex)
                {
                    // Copy errors are shown and logged, and not thrown further.
                    ErrorHelper.ShowAndLogError("Ошибка при экспорте в файл", ex);
                }
            }
        }

        /// <summary>
        /// Импортирует закладки из файла.
        /// </summary>
        private void ImportFromFile()
        {
            // The filter is built from the "bookmark" extension, with an "all files" option added.
            var dlG = new OpenFileDialog
                          {
                              Filter = string.Format("Закладки (*.{0})|*{0}|Все файлы(*.*)|*.*", "bookmark")
                          };

            // The dialog result is not checked. The method relies on FileNames being empty when
            // nothing was chosen.
            dlG.ShowDialog();

            string[] fileNames = dlG.FileNames;

            if (fileNames.Length == 0) return;

            // DoEvents lets the form repaint after the dialog closes, before the import request
            // runs.
            Application.DoEvents();

            if (OperationBookmarkManager != null)
            {
                // Every selected path goes to the subscriber in one request. The view does no file
                // parsing itself.
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ImportBookmarkFromFile) { Files = fileNames.ToList() });
            } 
        }
        #endregion

        #region Инициализация

        /// <summary>
        /// Инициализирует доступ к объектам окна.
        /// </summary>
        private void Initialize()
        {
            // The toolbar and the search button are built on the designer fields, before the m_
            // aliases are assigned.
            CreateToolbar();
            AddButtonSearch();

            m_ultraTree = ultraTree;
            m_toolbar = utmBookmarkManager;
            m_searchTextEditor = txtSearch;

            m_ultraTree.AllowDrop = true;

            // Each handler is removed before it is added, so it can never be attached twice even
            // if this setup runs again.
            m_ultraTree.DragOver -= ultraTree_DragOver;
            m_ultraTree.DragOver += ultraTree_DragOver;

            m_ultraTree.DragDrop -= ultraTree_DragDrop;
            m_ultraTree.DragDrop += ultraTree_DragDrop;

            m_ultraTree.Click -= m_ultraTree_Click;
            m_ultraTree.Click += m_ultraTree_Click;

            TreeUtils.Configure(m_ultraTree);

            m_ultraTree.DoubleClick -= m_ultraTree_DoubleClick;
            m_ultraTree.DoubleClick += m_ultraTree_DoubleClick;

            // A single searcher instance is kept, so incremental search and F3 continuation share
            // its state.
            m_nodeSearcher = new NodeSearcher();

            m_searchTextEditor.TextChanged -= m_searchText_TextChanged;
            m_searchTextEditor.TextChanged += m_searchText_TextChanged;

            m_searchTextEditor.KeyDown -= m_searchTextEditor_KeyDown;
            m_searchTextEditor.KeyDown += m_searchTextEditor_KeyDown;

            m_ultraTree.KeyDown -= m_ultraTree_KeyDown;
            m_ultraTree.KeyDown += m_ultraTree_KeyDown;

            // The context menu only raises CallItemClicked. All command dispatch happens in
            // m_contextMenu_CallItemClicked.
            m_contextMenu = new ContextMenuView<ILeaf>();
            m_contextMenu.CallItemClicked += m_contextMenu_CallItemClicked;

            StartPosition = MonoFormStartPosition.CenterParent;
            // The application name is read once. Later export file names and titles use this
            // cached value.
            m_appName = SystemSettings.Config.UserApplicationName;

            m_ultraTree.Focus();
        }

        /// <summary>
        /// Создает инструментальную панель.
        /// </summary>
        private void CreateToolbar()
        {
            // The tool codes are the keys EnableToolButton uses through m_toolbar.Tools["..."].
            // Renaming a code here without renaming it there would break those lookups.
            CreateTool("btnNewFolder", @"Новая папка...", "folder_user", null);
            CreateTool("btnSubFolder", @"Создать подпапку", "new_subfolder", null);

            // btnDelete is a popup menu with an image, and btnDeleteAll is created as a button
            // inside it.
            PopupMenuTool pmtDelete = PopupMenuTool("btnDelete", @"Удалить", "delete", null);
            CreateTool("btnDeleteAll", @"Удалить все", null, pmtDelete);

            CreateTool("btnSeparator", @"Новый разделитель", "separator", null);

            CreateTool("btnUp", @"Вверх", "up", null);
            CreateTool("btnDown", @"Вниз", "down", null);

            // A text-only popup holds two popups, Import and Export, and each of those holds a
            // database command and a file command.
            var pmtImportExport = PopupMenuTool("popmenuImportExport", @"Импорт и Экспорт", null, null);

            var pmtImport = PopupMenuTool("popmenuImport", @"Импорт", null, pmtImportExport);
            CreateTool("btnImportFromBase", @"Из базы", null, pmtImport);
            CreateTool("btnImportFromFile", @"Из файла...", null, pmtImport);

            var pmtExport = PopupMenuTool("popmenuExport", @"Экспорт", null, pmtImportExport);
            CreateTool("btnExportToBase", @"В базу", null, pmtExport);
            CreateTool("btnExportToFile", @"В файл...", null, pmtExport);

            CreateSeparator("btnUp");
        }

        /// <summary>
        /// Создает кнопку на панели инструментов.
        /// </summary>
        /// <param name="code">Код.</param>
        /// <param name="caption">Наименование.</param>
        /// <param name="image">Изображение.</param>
        /// <param name="menuTool">Группированная кнопка, в которой отображается кнопка.</param>
        private void CreateTool(string code, string caption, string image, PopupMenuTool menuTool)
        {
            // Every button is registered in the manager's Tools collection under its code, and it
            // is also placed in a popup when menuTool is given.
            var tool = new ButtonTool(code) {SharedProps = {Caption = caption, ToolTipText = caption}};
            utmBookmarkManager.Tools.Add(tool);

            if (menuTool != null)
            {
                menuTool.Tools.Add(tool);
            }
            else
            {
            }

            // The image is assigned twice, and the second assignment stays: for "up" the button
            // ends with the "up32" resource.
            if (!string.IsNullOrEmpty(image))
            {
                utmBookmarkManager.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
                utmBookmarkManager.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(String.Format("{0}32", image));
            }
        }

        /// <summary>
        /// Создает группированную кнопку на панели инструментов.
        /// </summary>
        /// <param name="code">Код.</param>
        /// <param name="caption">Наименование.</param>
        /// <param name="image">Изображение.</param>
        /// <param name="menuToolParent">Группированная кнопка, в которой отображается кнопка.</param>
        private PopupMenuTool PopupMenuTool(string code, string caption, string image, PopupMenuTool menuToolParent)
        {
            // The popup always starts with ImageAndText. A parent popup, if given, gets the same
            // tool added to its own Tools as well.
            var tool = new PopupMenuTool(code) { SharedProps = {DisplayStyle = ToolDisplayStyle.ImageAndText, Caption = caption, ToolTipText = caption} };

            if (menuToolParent != null)
            {
                utmBookmarkManager.Tools.Add(tool);
                menuToolParent.Tools.Add(tool);
            }
            else
            {
                utmBookmarkManager.Tools.Add(tool);
            }

            // Without an image the style switches to TextOnly. "popmenuImport" is shown as text,
            // while "btnDelete", which has the "delete" image, keeps image and text.
            if (!string.IsNullOrEmpty(image))
            {
                utmBookmarkManager.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
            }
            else
            {
                tool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnly;
            }

            return tool;
        }

        /// <summary>
        /// Создает разделитель на панели инструментов.
        /// </summary>
        /// <param name="code">Код.</param>
        private void CreateSeparator(string code)
        {
        }

        /// <summary>
        /// Добавляет кнопку открытия строки поиска.
        /// </summary>
        private void AddButtonSearch()
        {
            // The button sits on the right edge of the search box and shows the "zoom32" image,
            // stretched, on a transparent background.
            m_searchButton = new MonoEditorButton {Appearance = new MonoAppearance {BackColor = Color.Transparent}};
            m_searchButton.Appearance.ImageBackgroundStyle = MonoImageBackgroundStyle.Stretched;
            m_searchButton.Appearance.Image = ResourceProvider.ResourceProvider.LoadImage(@"zoom32");
            m_searchButton.Click += SearchButton_Click;

            txtSearch.ButtonsRight.Add(m_searchButton);
        }

        /// <summary>
        /// Открывает окно поиска.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры события.</param>
        private void SearchButton_Click(object sender, MonoEditorButtonEventArgs e)
        {
            // The search form opens with the last incremental search text, and a node found there
            // becomes active.
            MonoTreeNode foundedItemNode = TreeUtils.ShowSearchForm(m_ultraTree, "Поиск в закладках", m_searchText);

            if (foundedItemNode != null)
            {
                TreeUtils.ActivateNode(m_ultraTree, foundedItemNode);
            }
        }

        #endregion

        #region Разное

        /// <summary>
        /// Включает кнопки в панели инструментов.
        /// </summary>
        /// <param name="node">Выбранный узел.</param>
        private void EnableToolButton(MonoTreeNode node)
        {
            // Only the null check uses the parameter. Everything after it reads
            // m_ultraTree.ActiveNode, so callers pass the active node.
            if (node != null)
            {
                INode<INavigationItem> itemNode = (INode<INavigationItem>)m_ultraTree.ActiveNode.Tag;
                // When the Tag or item is missing, the method returns and every button keeps its
                // previous state.
                if (itemNode == null)
                    return;
                BookmarkItem item = (BookmarkItem)itemNode.Data;

                if (item == null)
                    return;

                // Subfolders can be created only inside user items.
                m_toolbar.Tools["btnSubFolder"].SharedProps.Enabled = item.UserItem;
                
                // Move, add, delete and separator actions apply when the entry's parent is the
                // data root, or the parent's parent is, or the parent is a user item. An entry
                // inside a non-user folder two or more levels deep gets all five buttons disabled.
                if (itemNode.Parent != null
                    && ((itemNode.Parent != null && itemNode.Parent.Parent != null && itemNode.Parent.Parent.IsRoot)
                        || (itemNode.Parent.IsRoot || ((BookmarkItem)itemNode.Parent.Data).UserItem)))
                {
                    // Up is enabled only when the previous visible node has the same level, which
                    // means it is a preceding sibling. For the first child the previous visible
                    // node is its parent, so Up is off.
                    if (m_ultraTree.ActiveNode.PrevVisibleNode != null && m_ultraTree.ActiveNode.PrevVisibleNode.Level == m_ultraTree.ActiveNode.Level)
                    {
                        m_toolbar.Tools["btnUp"].SharedProps.Enabled = true;
                    }
                    else
                    {
                        m_toolbar.Tools["btnUp"].SharedProps.Enabled = false;
                    }

                    // Down depends on IsLast, so the last child of any parent gets Down disabled.
                    m_toolbar.Tools["btnDown"].SharedProps.Enabled = !IsLast(m_ultraTree.ActiveNode);

                    //в системной папке кнопка удалить неактивна
                    if (m_ultraTree.ActiveNode.Key.StartsWith(MY_BOOKMARKS_KEY))
                    {
                        m_toolbar.Tools["btnDelete"].SharedProps.Enabled = false;
                        m_toolbar.Tools["btnSeparator"].SharedProps.Enabled = false;
                    }
                    else
                    {
                        m_toolbar.Tools["btnDelete"].SharedProps.Enabled = true;
                        m_toolbar.Tools["btnSeparator"].SharedProps.Enabled = true;
                    }

                    m_toolbar.Tools["btnNewFolder"].SharedProps.Enabled = true;
                } 
                else
                {
                    m_toolbar.Tools["btnDown"].SharedProps.Enabled = false;
                    m_toolbar.Tools["btnUp"].SharedProps.Enabled = false;
                    m_toolbar.Tools["btnNewFolder"].SharedProps.Enabled = false;
                    m_toolbar.Tools["btnSeparator"].SharedProps.Enabled = false;
                    m_toolbar.Tools["btnDelete"].SharedProps.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Возвращает структуру данных (закладки) из выбранного элемента дерева.
        /// </summary>
        /// <param name="node">Элемент дерева.</param>
        /// <returns>Структура данных.</returns>
        private INode<INavigationItem> GetItemNode(MonoTreeNode node)
        {
            // Entries keyed under the top folder map to Tree.Root. Any other entry is looked up in
            // Tree.Nodes by exact, case-sensitive Code, and the first match wins. The result is
            // null when no Code matches. The Tag must be an INode<INavigationItem>.
            return !((INode<INavigationItem>) node.Tag).Data.Code.StartsWith(MY_BOOKMARKS_KEY) ?
                Tree.Nodes.FirstOrDefault(item => item.Data.Code == ((INode<INavigationItem>) node.Tag).Data.Code)
                : Tree.Root;
        }

        /// <summary>
        /// Обновляет состояние панели инструментов.
        /// </summary>
        private void RefreshToolbar()
        {
            // This only raises Refresh for the subscriber. It does not change the toolbar itself.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Refresh));
        }

        /// <summary>
        /// Cохраняет в список развернутые папки.
        /// </summary>
        /// <param name="nodeCollection">Ветка папок.</param>
        private void SaveExpanded(MonoTreeNodesCollection nodeCollection)
        {
            // Depth-first over every level, children of collapsed nodes included. Each expanded
            // node is added to m_nodesExpanded, which RestoreExpanded reads after the rebuild.
            foreach (MonoTreeNode node in nodeCollection)
            {
                if (node.Expanded)
                    m_nodesExpanded.Add(node);
                SaveExpanded(node.Nodes);
            }
        }

        /// <summary>
        /// Разворачивает выделенную ветку.
        /// </summary>
        private void RestoreExpanded()
        {
            // The stored nodes belong to the tree that BuildTree cleared. Only their Keys are
            // used, to find the matching nodes in the rebuilt tree, so expansion survives as long
            // as the Codes stay the same.
            foreach (MonoTreeNode node in m_nodesExpanded)
            {
                if (node != null)
                {
                    MonoTreeNode findNode = TreeUtils.FindByCode(m_ultraTree, node.Key);
                    if (findNode != null)
                        findNode.Expanded = true;
                }
            }

            // The list is emptied, so the next rebuild saves a fresh set of expanded nodes.
            m_nodesExpanded.Clear();
        }

        /// <summary>
        /// Ищет узел в дереве.
        /// </summary>
        private void FindItem()
        {
            // This is the only place m_searchText changes. Enter and F3 search for whatever was
            // stored here.
            m_searchText = m_searchTextEditor.Text;

            MonoTreeNode startNode = m_ultraTree.Nodes[0];
            MonoTreeNode oldNode = m_ultraTree.ActiveNode;
            // Incremental search always starts from the top folder, so each keystroke searches the
            // whole tree again.
            MonoTreeNode findNode = m_nodeSearcher.FindByText(startNode, m_searchText, false, SearchComplete);

            // The box turns LightCoral only when the text is non-empty and no node matched. A
            // match resets the colour.
            if (findNode != null || string.IsNullOrEmpty(m_searchText))
            {
                m_searchTextEditor.Appearance.BackColor = Color.Empty;
            }
            else
            {
                m_searchTextEditor.Appearance.BackColor = Color.LightCoral;
            }

            // The previous active node is restored when nothing matched, so a failed keystroke
            // does not move the selection.
            TreeUtils.ActivateNode(m_ultraTree, findNode ?? oldNode);
        }

        /// <summary>
        /// Обрабатывает результат поиска.
        /// </summary>
        private void SearchComplete()
        {
        }

        /// <summary>
        /// Cоздает корневой узел структуры данных.
        /// </summary>
        private void CreateRootNode()
        {
            // A new wrapper tree is built on every call. Its single top item uses MY_BOOKMARKS as
            // the visible name and MY_BOOKMARKS_KEY as the code.
            m_root = NodeTree<INavigationItem>.Provider.NewTree();
            var bookmarkItem = new BookmarkItem {Name = MY_BOOKMARKS, Code = MY_BOOKMARKS_KEY, PluginName = "_", Image = "bookmarks", Enabled = true};

            INode<INavigationItem> node = m_root.AddChild(bookmarkItem);

            // The data tree from the view state is attached under the synthetic item, so its
            // entries appear one level below the top folder.
            if (node != null)
                node.AddChild(Tree);
        }

        /// <summary>
        /// Заполняет дерево элементами.
        /// </summary>
        public void BuildTree()
        {
            // Expanded nodes are recorded before Clear, because Clear throws away the nodes that
            // carry that state.
            SaveExpanded(m_ultraTree.Nodes);
            m_ultraTree.SuspendLayout();
            m_ultraTree.Nodes.Clear();
            // Each UI node takes the item's Code as Key and DataKey and its Name as text, and
            // keeps the wrapper tree's data node in Tag. GetItemNode later maps that back to Tree
            // by Code.
            TreeBuilder.Build(m_ultraTree, m_root, false, "", node =>
                                                                  {
                                                                      var item = new MonoTreeNode(node.Data.Code, node.Data.Name) {Tag = node, DataKey = node.Data.Code};

                                                                      return item;
                                                                  });
            m_ultraTree.ResumeLayout();

            // When the rebuild leaves an active node, it is selected and the buttons are
            // recomputed for it.
            if (m_ultraTree.ActiveNode != null)
            {
                m_selectNode = m_ultraTree.ActiveNode;
                m_ultraTree.ActiveNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);
            }

            // Expansion is restored last, once all rebuilt nodes exist and can be found by key.
            RestoreExpanded();
        }

        /// <summary>
        /// Отображает форму с сведениями о свойствах закладки.
        /// </summary>
        private void PropertyForm()
        {
            if (m_ultraTree.ActiveNode == null)
                return;

            // The icon name is saved before the dialog, because the form receives the item itself.
            INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);

            string iconName = node.Data.Image;

            using (var viewProp = new FormBookmarkProperty((BookmarkItem) node.Data))
            {
                viewProp.ShowDialog();
                // On any result other than OK the saved icon name is written back and the visible
                // node is left unchanged.
                if (viewProp.DialogResult != MonoDialogResult.OK)
                {
                    node.Data.Image = iconName;
                    return;
                }
            }
            // After OK the label and the icon of the active node are refreshed from the edited
            // item, and Refresh is sent.
            m_ultraTree.ActiveNode.Text = node.Data.Name;
            m_ultraTree.ActiveNode.Override.NodeAppearance.Image = ResourceProvider.ResourceProvider.LoadImage(node.Data.Image);
            RefreshToolbar();
        }

        /// <summary>
        /// Проверяет, узел является крайним или нет.
        /// </summary>
        /// <param name="node">Проверяемый узел.</param>
        /// <returns>Узел является крайним или нет.</returns>
        private bool IsLast(MonoTreeNode node)
        {
            // A node without a parent, the top folder, counts as last.
            if (node.Parent == null)
                return true;
            // The counter drops once per sibling up to the node itself. With three siblings, the
            // second gives 3 − 2 = 1, so it is not last, and the third gives 0, so it is last.
            int countItems = node.Parent.Nodes.Count;
            foreach (MonoTreeNode child in node.Parent.Nodes)
            {
                countItems--;
                if (child == node)
                {
                    return countItems == 0;
                }
            }
            // A node that is not found among its parent's children also counts as last.
            return true;
        }

        #endregion

        #region Код конструктора форм

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing">Освобождать ли управляемые ресурсы.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the toolbar manager created in InitializeComponent, so
            // disposing it releases that manager as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Создает и размещает элементы управления окна.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Toolbar toolbar1 = new Toolbar("utManager");
            MonoAppearance appearance1 = new MonoAppearance();
            ultraTree = new MonoTree();
            btnCancel = new MonoButton();
            utmBookmarkManager = new ToolbarsManager(components);
            _BaseForm_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _BaseForm_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            txtSearch = new MonoTextEditor();
            ksPanel1 = new KSPanel();
            ((System.ComponentModel.ISupportInitialize)(ultraTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(utmBookmarkManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtSearch)).BeginInit();
            ksPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // ultraTree
            // 
            ultraTree.AllowDrop = true;
            ultraTree.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            ultraTree.Location = new Point(3, 0);
            ultraTree.Name = "ultraTree";
            ultraTree.Size = new Size(602, 219);
            ultraTree.TabIndex = 2;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnCancel.DialogResult = MonoDialogResult.Cancel;
            btnCancel.Location = new Point(521, 225);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Закрыть";
            // 
            // utmBookmarkManager
            // 
            utmBookmarkManager.Toolbars.Add(toolbar1);
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            _BaseForm_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _BaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            _BaseForm_Toolbars_Dock_Area_Top.Size = new Size(608, 23);
            _BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = utmBookmarkManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            _BaseForm_Toolbars_Dock_Area_Bottom.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Bottom.Location = new Point(0, 283);
            _BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            _BaseForm_Toolbars_Dock_Area_Bottom.Size = new Size(608, 0);
            _BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmBookmarkManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            _BaseForm_Toolbars_Dock_Area_Left.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _BaseForm_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Left.Location = new Point(0, 23);
            _BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            _BaseForm_Toolbars_Dock_Area_Left.Size = new Size(0, 260);
            _BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = utmBookmarkManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            _BaseForm_Toolbars_Dock_Area_Right.BackColor = SystemColors.Control;
            _BaseForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _BaseForm_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _BaseForm_Toolbars_Dock_Area_Right.Location = new Point(608, 23);
            _BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            _BaseForm_Toolbars_Dock_Area_Right.Size = new Size(0, 260);
            _BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = utmBookmarkManager;
            // 
            // txtSearch
            // 
            txtSearch.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Right;
            txtSearch.Location = new Point(406, 3);
            txtSearch.Name = "txtSearch";
            appearance1.ForeColor = Color.Gray;
            txtSearch.Size = new Size(199, 21);
            txtSearch.TabIndex = 11;
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(ultraTree);
            ksPanel1.Controls.Add(btnCancel);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 23);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(608, 260);
            ksPanel1.TabIndex = 6;
            // 
            // BookmarkManagerView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Caption = "BookmarkManagerView";
            Size = new Size(608, 283);
            Controls.Add(txtSearch);
            Controls.Add(ksPanel1);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Left);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Right);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Bottom);
            Controls.Add(_BaseForm_Toolbars_Dock_Area_Top);
            Name = "BookmarkManagerView";
            Text = "BookmarkManagerView";
            ((System.ComponentModel.ISupportInitialize)(ultraTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(utmBookmarkManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtSearch)).EndInit();
            ksPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
