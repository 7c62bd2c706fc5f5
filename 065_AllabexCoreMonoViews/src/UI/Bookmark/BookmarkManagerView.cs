/*
 * Shows a bookmark tree under a made-up top node and lets the user rename, reorder, delete,
 * search, import and export bookmarks. Draw takes Tree from the view state. CreateRootNode then
 * wraps Tree under a fresh m_root, and BuildTree renders m_root into m_ultraTree. Each control
 * node carries its INode in Tag and the item's Code in its Key and DataKey. Toolbar clicks and
 * context-menu codes are dispatched to private methods, and most of those raise
 * OperationBookmarkManager for subscribers instead of changing Tree here. Initialize must run
 * after InitializeComponent because it reads the designer fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Views.Bookmark;
using Allabex.Core.Views.Events;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.MonoControls.MonoWinTree.Editors;

using Allabex.Core.Configuration;
using Allabex.Core.Configuration.RoutingClient;
using Allabex.Core.Configuration.RoutingClient.Enums;

using Application = Allabex.Core.MonoControls.Application;
using Allabex.Core.DomainControllers.UI.Bookmarks;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.MonoControls.MonoDateTime;
using Allabex.Core.Nodes;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using MenuItem = Allabex.Core.MonoControls.Misc.MenuItem;


namespace Allabex.Core.MonoViews.UI.Bookmark
{
    public partial class BookmarkManagerView : NestedFormView, IBookmarkManagerView
    {
        #region Константы

        /// <summary>
        /// Caption of the made-up top node that CreateRootNode puts above the bookmark data.
        /// </summary>
        private const string MY_BOOKMARKS = "Мои закладки";
        /// <summary>
        /// Code of the made-up top node; it becomes that node's Key and DataKey. The StartsWith
        /// checks against it in editing, deleting, folder creation, toolbar enabling and
        /// GetItemNode treat any code beginning with this text as the top node.
        /// </summary>
        private const string MY_BOOKMARKS_KEY = "MY_BOOKMARKS";

        #endregion

        #region Поля

        /// <summary>
        /// Expanded control nodes collected by SaveExpanded before a rebuild; RestoreExpanded
        /// matches them by Key in the rebuilt tree and then empties the list.
        /// </summary>
        private readonly List<MonoTreeNode> m_nodesExpanded = new List<MonoTreeNode>();
        /// <summary>
        /// m_ultraTree, m_toolbar and m_searchTextEditor are set in Initialize to the designer's
        /// ultraTree, utmBookmarkManager and txtSearch, so both names refer to the same controls.
        /// </summary>
        private MonoTree m_ultraTree;
        private ToolbarsManager m_toolbar;
        private MonoTextEditor m_searchTextEditor;
        private MonoEditorButton m_searchButton;
        /// <summary>
        /// Node remembered as active before an operation; NodeUp and NodeDown make it active again
        /// after moving its data node.
        /// </summary>
        private MonoTreeNode m_selectNode;
        private NodeSearcher m_nodeSearcher;
        /// <summary>
        /// Fresh tree made by each CreateRootNode call: one top item with Tree added beneath it.
        /// BuildTree renders this tree, not Tree directly.
        /// </summary>
        private ITree<INavigationItem> m_root;
        private ContextMenuView<ILeaf> m_contextMenu;

        /// <summary>
        /// Search text, written only by FindItem. Enter, F3 and the search button reuse the last
        /// value here, not the editor's current text.
        /// </summary>
        private string m_searchText;
        /// <summary>
        /// User application name read from configuration in Initialize; ExportToFile uses it both
        /// as the default file name and to build the source file name.
        /// </summary>
        private string m_appName;

        #endregion

        public BookmarkManagerView()
        {
            // InitializeComponent has to come first because Initialize builds the toolbar and
            // search button on the designer-created controls and copies them into the m_ fields.
            InitializeComponent();
            Initialize();
        }

        #region События

        /// <summary>
        /// Raised for most user actions. Every raising site checks for null first, so with no
        /// subscriber those actions do nothing.
        /// </summary>
        public event EventHandler<BookmarkManagerEventArgs> OperationBookmarkManager;

        public event EventHandler<BookmarkEventArgs> OperationBookmark;
        #endregion

        #region Свойства

        /// <summary>
        /// Bookmark data set by Draw. CreateRootNode places it under the top node, and GetItemNode
        /// maps control nodes back into it by Code.
        /// </summary>
        public ITree<INavigationItem> Tree { get; set; }
        #endregion

        #region Публичные методы

        public override void Draw(IViewState viewState)
        {
            // Order matters: Tree must be assigned before CreateRootNode wraps it and BuildTree
            // renders it. Nodes[0] is then the top node, which is expanded so the first level of
            // bookmarks is visible.
            this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIconFromImage("allabex");
            Text = "Менеджер закладок";
            Tree = ((BookmarkManagerViewState)viewState).Tree;
            CreateRootNode();
            BuildTree();
            m_ultraTree.Nodes[0].Expanded = true;

            base.Draw(viewState);
        }

        private void m_ultraTree_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Delete removes the active node; all other keys go to the search key handler, so
            // Enter, F3 and Escape also work while the tree has focus.
            if (e.KeyCode == MonoKeys.Delete)
                 Delete();
            else
                 m_searchTextEditor_KeyDown(sender, e);
        }

        private void m_searchTextEditor_KeyDown(object sender, MonoKeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case MonoKeys.Enter:
                case MonoKeys.F3:
                    // Searches onward from the active node using the stored m_searchText; if
                    // nothing matches, the active node is activated again so the selection stays
                    // put.
                    MonoTreeNode node = m_ultraTree.ActiveNode;
                    MonoTreeNode findNode = m_nodeSearcher.FindByText(node, m_searchText, true);
                    TreeUtils.ActivateNode(m_ultraTree, findNode ?? node);
                    break;
                case MonoKeys.Escape:
                    // Clearing the text fires TextChanged, whose empty-text branch resets the
                    // editor's back colour.
                    this.m_searchTextEditor.Text = "";
                    break;
            }
        }

        private void m_searchText_TextChanged(object sender, EventArgs e)
        {
            // An empty box only resets the colour; any other text runs FindItem, so the search
            // happens as the user types.
            if (((MonoTextEditor)sender).Text.Length == 0)
                this.m_searchTextEditor.Appearance.BackColor = Color.Empty;
            else  
                 FindItem();
        }

        private void m_ultraTree_Click(object sender, EventArgs e)
        {

        }

        private void m_ultraTree_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            // GetItemNode runs before the parent check; for the top node it returns Tree's Root,
            // but the parentless check cancels editing anyway.
            INode<INavigationItem> item = GetItemNode(e.TreeNode);
            if(e.TreeNode.Parent == null)
            {
                 e.Cancel = true;
                 return;
            }

            // Editing is allowed only for a node that maps to an item, whose label is not exactly
            // "---", and that is either a user item or a direct child of the top node. For
            // example, a non-user bookmark directly under the top node may be renamed, but the
            // same bookmark inside a non-user folder is refused by the final Cancel.
            if (item != null && 
                e.TreeNode.Text != "---")
            {
                if (((BookmarkItem)item.Data).UserItem || e.TreeNode.Parent.Key.StartsWith(MY_BOOKMARKS_KEY))
                {
                    e.Cancel = false;
                    return;
                }
            }
            e.Cancel = true;
        }

        private void m_ultraTree_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            // The item is looked up from the sender's ActiveNode, not from e.TreeNode. The new
            // label is copied into the item's Name only when it differs, and only then are
            // subscribers asked to refresh the toolbar.
            INode<INavigationItem> item = GetItemNode(((MonoTree)sender).ActiveNode);
            if (item != null && item.Data.Name != e.TreeNode.Text)
            {
                item.Data.Name = e.TreeNode.Text;
                RefreshToolbar();
            }
        }

        private void m_ultraTree_AfterActivate(object sender, NodeEventArgs e)
        {
            // Marks the newly active node as selected and recomputes which toolbar buttons are
            // enabled for it.
            m_ultraTree.ActiveNode.Selected = true;
            EnableToolButton(m_ultraTree.ActiveNode);
        }

        private void m_ultraTree_DoubleClick(object sender, EventArgs e)
        {
            if (m_ultraTree.ActiveNode == null) return;
            // Reads the INode straight from Tag instead of using GetItemNode. Only items with
            // UserItem false raise a Navigation request; double-clicking a user item does nothing.
            INode<INavigationItem> itemNode = (INode<INavigationItem>)m_ultraTree.ActiveNode.Tag;
            if (itemNode == null) return;
            BookmarkItem item = (BookmarkItem)itemNode.Data;
            if (OperationBookmarkManager != null && item != null && !item.UserItem)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Navigation) { Item = item });
        }
        #endregion
        #region События m_toolbar
        private void m_toolbar_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys match the codes given in CreateToolbar. The popup keys popmenuExport and
            // popmenuImport have no case here, so clicking those headers does nothing.
            string key = e.Tool.Key;
            if (key == null) return;

            switch (key)
            {
                case "btnNewFolder":
                    AddUserFolder();
                    break;
                case "btnSubFolder":
                    AddUserSubFolder();
                    break;
                case "btnDelete":
                    Delete();
                    break;
                case "btnDeleteAll":
                    DeleteAll();
                    break;
                case "btnUp":
                    NodeUp();
                    break;
                case "btnDown":
                    NodeDown();
                    break;
                case "btnSeparator":
                    AddSeparator();
                    break;
                case "btnImportFromFile":
                    ImportFromFile();
                    break;
                case "btnImportFromBase":
                    ImportFromBase();
                    break;
                case "btnExportToFile":
                    ExportToFile();
                    break;
                case "btnExportToBase":
                    ExportToBase();
                    break;
                case "btnProperty":
                    Settings();
                    break;

            }
        }



        #endregion
        #region Внутренняя реализация
        private void Settings()
        {
        }

        private void view_Apply(object sender, EventArgs e)
        {
            ApplySettings((DesktopPropertyView)sender);
        }

        private void ApplySettings(DesktopPropertyView view)
        {
            // Expects OutcomeInfo to be a BookmarkManagerModel whose BookmarkOutcome is a
            // ToolbarBookmark. Param[0] is the no-text flag; it is stored and passed to
            // SetTypeTools inverted. The model is saved even when Param is null.
            BaseBookmarkModel bookmarkModel = ((BookmarkManagerModel)OutcomeInfo).BookmarkModel;
            ToolbarBookmark bookmark = (ToolbarBookmark)bookmarkModel.BookmarkOutcome;
            if (view.Param != null) 
            {
                bookmark.NoText = (bool)view.Param[0];
                SetTypeTools(!((bool)view.Param[0]));
            }

            bookmarkModel.Save();
        }

        private void SetTypeTools(bool imageAndText)
        {
            // Works on the "BookmarkToolbar" in CommonUI's toolbar manager, not on this view's own
            // utManager toolbar. false gives image-only tools, and true gives image and text.
            Toolbar toolbar = this.CommonUI.ToolbarsManager.Toolbars["BookmarkToolbar"];
            foreach (ToolBase tool in toolbar.Tools)
                tool.InstanceProps.DisplayStyle = (!imageAndText ? ToolDisplayStyle.ImageOnlyOnToolbars : ToolDisplayStyle.ImageAndText);
        }

        /// <summary>
        /// Добавление разделителя
        /// </summary>
        private void AddSeparator()
        {
            // Asks subscribers to add a separator bookmark next to, or into, the item behind the
            // active node. The view does not insert it itself.
            if (OperationBookmarkManager != null)
            {
                var e = new BookmarkManagerEventArgs(BookmarkManagerEnum.AddNewBookmark);
                e.Node = GetItemNode(m_ultraTree.ActiveNode);
                e.ItemType = BookmarkItemType.Separator;
                OperationBookmarkManager(this, e);
            }
        }

        /// <summary>
        /// Перемещение текущей ноды в дереве вниз по уровню
        /// </summary>
        private void NodeDown()
        {
            if (m_ultraTree.ActiveNode != null)
            {
                // Only the data node moves here; the control tree is not rebuilt in this method.
                // The remembered node is then made active again, the buttons are recomputed, and
                // subscribers are asked to refresh the toolbar.
                m_selectNode = m_ultraTree.ActiveNode;
                INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);
                if (node != null)
                    node.MoveToNext();


                m_ultraTree.ActiveNode = m_selectNode;
                m_selectNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);

                RefreshToolbar();
            }
        }

        /// <summary>
        /// Перемещение текущей ноды в дереве вверх по уровню
        /// </summary>
        private void NodeUp()
        {
            if (m_ultraTree.ActiveNode != null)
            {
                // Mirror of NodeDown, calling MoveToPrevious on the data node.
                m_selectNode = m_ultraTree.ActiveNode;
                INode<INavigationItem> node = GetItemNode(m_ultraTree.ActiveNode);
                if (node != null)
                    node.MoveToPrevious();

                m_ultraTree.ActiveNode = m_selectNode;
                m_selectNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);

                RefreshToolbar();
            }
        }

        /// <summary>
        /// Добавление папки в кореневую папку
        /// </summary>
        private void AddUserFolder()
        {
            if (m_ultraTree.ActiveNode == null) return;

            // On the top node, the request targets Tree's Root with Root true; anywhere else it
            // targets the active item with Root false.
            if (m_ultraTree.ActiveNode.Key.StartsWith(MY_BOOKMARKS_KEY))
            {
                if (OperationBookmarkManager != null)
                    OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddNewFolder) { Root = true, Node = ((IBaseNode<INavigationItem>)Tree).Root });
            }
            else
            {
                if (OperationBookmarkManager != null)
                    OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddNewFolder) { Root = false, Node = GetItemNode(m_ultraTree.ActiveNode) });
            }
        }

        /// <summary>
        /// Добавление папки как подпапка выделенной ноды
        /// </summary>
        private void AddUserSubFolder()
        {
            if (m_ultraTree.ActiveNode == null) return;
            // Always sends Root true with the active item. On the top node GetItemNode returns
            // Tree's Root, so there this sends the same request as AddUserFolder.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.AddNewFolder) { Root = true, Node = GetItemNode(m_ultraTree.ActiveNode) });
        }

        /// <summary>
        /// Создание нового узла в дереве закладок
        /// </summary>
        /// <param name="node">Добавляемый узел</param>
        public void AddNode(INode<INavigationItem> node)
        {
            // Rebuilds the whole control tree from Tree, so node must already be in Tree. The
            // first control node whose Code matches node's Code is then activated.
            CreateRootNode();
            BuildTree();
            MonoTreeNode findNode = NodeSearcher.FindFirstNode(m_ultraTree.Nodes[0],
                                                           node,
                                                           NodeComparerByCode);
            if (findNode != null)
            {
                m_ultraTree.ActiveNode = findNode;
                m_ultraTree.ActiveNode.Selected = true;
                RefreshToolbar();
            }

        }
        private bool NodeComparerByCode(MonoTreeNode node, object item)
        {
            // Codes are compared case-insensitively here, unlike the exact match in GetItemNode.
            // Every visited node's Tag must hold an INode, or the cast throws.
            return string.Compare(((INode<INavigationItem>)node.Tag).Data.Code, ((INode<INavigationItem>)item).Data.Code, true) == 0;
        }

        // <summary>
        // Обновление дерева закладок (после добавление/удаление записи)
        // </summary>
        public void RefreshTree()
        {
            // Rebuilds the control tree from Tree and expands the top node. If a node is active
            // afterwards, it is remembered and selected, and the buttons are recomputed.
            CreateRootNode();
            BuildTree();
            m_ultraTree.Nodes[0].Expanded = true;
            if (m_ultraTree.ActiveNode != null)
            {
                m_selectNode = m_ultraTree.ActiveNode;
                m_ultraTree.ActiveNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);
            }
        }

        /// <summary>
        /// Построение контекстного меню
        /// </summary>
        public void ShowContextMenu(TreeStructure modelMenu)
        {
            // Replaces the context menu's items with those described by the given model.
            m_contextMenu.Build(modelMenu);
        }

        public void ToolbarsImagesSizeChanged(bool size)
        {
            // true turns on large images and moves the search box down to y 10; false keeps small
            // images and puts it at y 3, so it stays level with the toolbar.
            m_toolbar.Toolbars[0].Settings.UseLargeImages = (size ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False);

            m_searchTextEditor.Location = !size ? new Point(m_searchTextEditor.Location.X, 3) : new Point(m_searchTextEditor.Location.X, 10);
        }

        /// <summary>
        /// Удаление текущей ноды из дерева
        /// </summary>
        private void Delete()
        {
            MonoTreeNode node = m_ultraTree.ActiveNode;
            if (node == null)
            {
                return;
            }

            try
            {
                // This test uses DataKey, while the other top-node checks use Key; both hold the
                // item Code set in BuildTree. The top node is never deleted: it is simply made
                // active again.
                if (m_ultraTree.ActiveNode.DataKey.ToString().StartsWith(MY_BOOKMARKS_KEY))
                {
                    m_ultraTree.Nodes[0].Selected = true;
                    m_ultraTree.ActiveNode = m_ultraTree.Nodes[0];
                    EnableToolButton(m_ultraTree.ActiveNode);
                    return;
                }

                // The data node is removed first, then the control node. If the control tree
                // leaves no active node, the top node becomes active.
                INode<INavigationItem> item = GetItemNode(m_ultraTree.ActiveNode);
                if (item != null)
                    item.Remove();
                m_ultraTree.ActiveNode.Remove();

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
                // Any failure during removal rebuilds the control tree from Tree and asks
                // subscribers to refresh the toolbar, so the view shows the data as it now stands.
                RefreshTree();
                if (OperationBookmarkManager != null) OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.RefreshToolbar));
            }
        }

        /// <summary>
        /// Удаление всех нод в дереве
        /// </summary>
        private void DeleteAll()
        {
            // Removes the first child of the top node, in both data and control trees, until none
            // remain. Each pass removes Nodes[0].Nodes[0], so the loop ends. The top node then
            // becomes active.
            while (m_ultraTree.Nodes[0].Nodes.Count > 0)
            {
                INode<INavigationItem> item = GetItemNode(m_ultraTree.Nodes[0].Nodes[0]);

                if (item != null)
                    item.Remove();

                m_ultraTree.Nodes[0].Nodes[0].Remove();
            }
            RefreshToolbar();
            m_ultraTree.Nodes[0].Selected = true;
            m_ultraTree.ActiveNode = m_ultraTree.Nodes[0];
            EnableToolButton(m_ultraTree.ActiveNode);
        }

        /// <summary>
        /// Контекстное меню для корневого узла
        /// </summary>
        private void CreateRootContextMenu()
        {
            // Builds a two-item menu whose codes, BOOKMARK_TREE_COLLAPSE and BOOKMARK_TREE_EXPAND,
            // are handled locally in m_contextMenu_CallItemClicked.
            TreeStructure structure = new TreeStructure();

            var node = new Leaf()
            {
                Code = "BOOKMARK_TREE_COLLAPSE",
                PluginName = "Allabex.Core.Plugins.DesktopCreatePlugin@Allabex.Core.Plugins.dll",
                Name = "Свернуть",
                Image = "treecollapse"
            };

            structure.Items.Add(node);

            node = new Leaf()
            {
                Code = "BOOKMARK_TREE_EXPAND",
                PluginName = "Allabex.Core.Plugins.DesktopCreatePlugin@Allabex.Core.Plugins.dll",
                Name = "Развернуть",
                Image = "treeexpand"
            };

            structure.Items.Add(node);
            m_contextMenu.Build(structure);
        }
        private void m_contextMenu_CallItemClicked(object sender, ViewEventArgs<ILeaf> e)
        {
            // Reads the active node's Tag directly. Codes listed below are handled in the view;
            // any other code, and a null code, is forwarded to subscribers with the item and the
            // clicked leaf. ERROR_CONTEXT_MENU is ignored.
            INode<INavigationItem> itemNode = ((INode<INavigationItem>)m_ultraTree.ActiveNode.Tag);
            if (itemNode == null) return;

            BookmarkItem item = (BookmarkItem)itemNode.Data;
            string contextMenuCode = e.Data.Code;

            if (contextMenuCode != null)
            {
                switch (contextMenuCode)
                {
                    case "BOOKMARK_OPEN":
                        if (OperationBookmarkManager != null && item != null && !item.UserItem)
                            OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.Navigation) { Item = item });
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
                        m_ultraTree.CollapseAll();
                        // After collapsing everything, the top node is expanded again so the first
                        // level stays visible.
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
                            OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ClickItemContextMenu) { Item = item, ItemContextMenu = e.Data });
                        break;
                }
            }
            else
            {
                if (OperationBookmarkManager != null)
                    OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ClickItemContextMenu) { Item = item, ItemContextMenu = e.Data });
            }

        }

        private void ShowToNavigator()
        {
            if (m_ultraTree.ActiveNode == null) return;
            // Asks subscribers to show the active bookmark in the navigator, passing the item that
            // GetItemNode maps the active node to.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ShowBookmarkToNavigator) { Item = GetItemNode(m_ultraTree.ActiveNode).Data });
        }

        private void ultraTree_SelectionDragStart(object sender, EventArgs e)
        {
        }

        private void ultraTree_DragOver(object sender, MonoDragEventArgs e)
        {
        }

        private void ultraTree_DragDrop(object sender, MonoDragEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Экспорт закладок в базу данных
        /// </summary>
        private void ExportToBase()
        {
            // Passes this view's OutcomeInfo along, so subscribers know what to export.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ExportToBase) { OutcomeInfo = OutcomeInfo });
        }

        /// <summary>
        /// Импорт закладок из базы данных
        /// </summary>
        private void ImportFromBase()
        {
            if (OperationBookmarkManager != null) OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ImportFromBase));
        }

        /// <summary>
        /// Экспорт закладок в файл
        /// </summary>
        private void ExportToFile()
        {
            // The dialog only picks a destination. For example, if the application name is X, the
            // file X.bookmark in DesktopSettings.DesktopPath is copied to the chosen path. An
            // existing file there is overwritten, and any error is shown and logged instead of
            // thrown.
            SaveFileDialog saveDialog = new SaveFileDialog()
            {
                DefaultExt = "bookmark",
                Filter = string.Format("Закладки (*.{0})|*{0}|Все файлы(*.*)|*.*", "bookmark"),
                FileName = m_appName,
                Title = string.Format("Экспортирование закладок {0}", m_appName),
            };

            if (saveDialog.ShowDialog() == MonoDialogResult.OK)
            {
                try
                {
                    string fileName = string.Format("{0}.{1}", m_appName, "bookmark");
                    File.Copy(Path.Combine(DesktopSettings.DesktopPath, fileName), saveDialog.FileName, true);
                }
                catch (Exception ex)
                {
                    Allabex.Core.Utils.ErrorHelper.ShowAndLogError("Ошибка при экспорте в файл", ex);
                }
            }
        }

        /// <summary>
        /// Импорт закладок на рабочий стол
        /// </summary>
        private void ImportFromFile()
        {
            OpenFileDialog openDialog = new OpenFileDialog()
            {
                Filter = string.Format("Закладки (*.{0})|*{0}|Все файлы(*.*)|*.*", "bookmark")
            };
            // The dialog result is not checked; a cancelled dialog is detected by an empty
            // FileNames array. DoEvents lets pending UI messages run before subscribers are given
            // the file list.
            openDialog.ShowDialog();
            string[] fileNames = openDialog.FileNames;
            if (fileNames.Length == 0) return;
            Allabex.Core.MonoControls.Application.DoEvents();

            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.ImportFromFile) { Files = fileNames.ToList() });


        }


        #region Инициализация
        private void Initialize()
        {
            // The toolbar and search button are built on the designer fields before the m_ aliases
            // are assigned. Each handler below is removed before it is added, so running
            // Initialize twice leaves one subscription rather than two.
            CreateToolbar();
            AddButtonSearch();

            m_ultraTree = ultraTree;
            m_toolbar = utmBookmarkManager;
            m_searchTextEditor = txtSearch;

            m_toolbar.ToolClick -= new ToolClickEventHandler(m_toolbar_ToolClick);
            m_toolbar.ToolClick += new ToolClickEventHandler(m_toolbar_ToolClick);
            m_ultraTree.SelectionDragStart -= new EventHandler(ultraTree_SelectionDragStart);
            m_ultraTree.SelectionDragStart += new EventHandler(ultraTree_SelectionDragStart);

            m_ultraTree.AllowDrop = true;
            m_ultraTree.DragOver -= new MonoDragEventHandler(ultraTree_DragOver);
            m_ultraTree.DragOver += new MonoDragEventHandler(ultraTree_DragOver);
            m_ultraTree.DragDrop -= new MonoDragEventHandler(ultraTree_DragDrop);
            m_ultraTree.DragDrop += new MonoDragEventHandler(ultraTree_DragDrop);
            m_ultraTree.Click -= new EventHandler(m_ultraTree_Click);
            m_ultraTree.Click += new EventHandler(m_ultraTree_Click);

            TreeUtils.Configure(m_ultraTree);

            m_ultraTree.DoubleClick -= new EventHandler(m_ultraTree_DoubleClick);
            m_ultraTree.DoubleClick += new EventHandler(m_ultraTree_DoubleClick);
            m_nodeSearcher = new NodeSearcher();
            m_searchTextEditor.TextChanged -= new EventHandler(m_searchText_TextChanged);
            m_searchTextEditor.TextChanged += new EventHandler(m_searchText_TextChanged);
            m_searchTextEditor.KeyDown -= new MonoKeyEventHandler(m_searchTextEditor_KeyDown);
            m_searchTextEditor.KeyDown += new MonoKeyEventHandler(m_searchTextEditor_KeyDown);
            m_ultraTree.KeyDown -= new MonoKeyEventHandler(m_ultraTree_KeyDown);
            m_ultraTree.KeyDown += new MonoKeyEventHandler(m_ultraTree_KeyDown);

            m_contextMenu = new ContextMenuView<ILeaf>();
            // This handler is only added, not removed first, unlike the handlers above;
            // m_contextMenu is newly created on the line before.
            m_contextMenu.CallItemClicked += new ContextMenuViewEventHandler_ItemClicked<ILeaf>(m_contextMenu_CallItemClicked);
            StartPosition = MonoFormStartPosition.CenterParent;
            m_appName = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName;
            m_ultraTree.Focus();

        }

        private void CreateToolbar()
        {
            // Top-level buttons go straight onto utManager in this order. btnDeleteAll goes inside
            // the btnDelete popup, and the export and import popups hold two items each.
            // CreateSeparator then starts a new group at btnUp.
            CreateTool("btnNewFolder", "Новая папка...", "folder_user", null);
            CreateTool("btnSubFolder", "Создать подпапку", "new_subfolder", null);
            PopupMenuTool deleteMenu = PopupMenuTool("btnDelete", "Удалить", "delete", null);
            CreateTool("btnDeleteAll", "Удалить все", null, deleteMenu);
            CreateTool("btnSeparator", "Новый разделитель", "separator", null);
            CreateTool("btnUp", "Вверх", "up", null);
            CreateTool("btnDown", "Вниз", "down", null);

            PopupMenuTool exportMenu = PopupMenuTool("popmenuExport", "Экспорт", "export", null);
            CreateTool("btnExportToBase", "В базу", null, exportMenu);
            CreateTool("btnExportToFile", "В файл...", null, exportMenu);

            PopupMenuTool importMenu = PopupMenuTool("popmenuImport", "Импорт", "import", null);
            CreateTool("btnImportFromBase", "Из базы", null, importMenu);
            CreateTool("btnImportFromFile", "Из файла...", null, importMenu);
            CreateTool("btnProperty", "Настройки", "settings", null);

            CreateSeparator("btnUp");
        }

        private void CreateTool(string code, string caption, string image, PopupMenuTool menuTool)
        {
            // Every tool is registered in the manager's Tools before being placed in a popup or on
            // the utManager toolbar. The image is then set through the manager by code, and only
            // when an image name is given.
            ButtonTool tool = new ButtonTool(code);
            tool.SharedProps.Caption = caption;
            tool.SharedProps.ToolTipText = caption;
            utmBookmarkManager.Tools.Add(tool);
            if (menuTool != null)
            {
                menuTool.Tools.Add(tool);
            }
            else
            {
                utmBookmarkManager.Toolbars["utManager"].Tools.AddRange(new ToolBase[] { tool });
            }

            if (!string.IsNullOrEmpty(image))
            {
                utmBookmarkManager.Tools[code].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage(image);
            }
        }

        private PopupMenuTool PopupMenuTool(string code, string caption, string image, PopupMenuTool menuToolParent)
        {
            // Starts as a text-only tool with a Vista-style arrow. Without an image it loses the
            // arrow and switches to image and text; every call in CreateToolbar passes an image
            // and a null parent.
            PopupMenuTool tool = new PopupMenuTool(code);
            tool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            tool.DropDownArrowStyle = DropDownArrowStyle.WindowsVistaStyle;
            tool.SharedProps.Caption = caption;
            tool.SharedProps.ToolTipText = caption;
            if (menuToolParent != null)
            {
                utmBookmarkManager.Tools.Add(tool);
                menuToolParent.Tools.Add(tool);
            }
            else
            {
                utmBookmarkManager.Tools.Add(tool);
                utmBookmarkManager.Toolbars["utManager"].Tools.AddRange(new ToolBase[] { tool });
            }
            if (!string.IsNullOrEmpty(image))
            {
                utmBookmarkManager.Tools[code].Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage(image);
            }
            else
            {
                tool.DropDownArrowStyle = DropDownArrowStyle.None;
                tool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            }

            return tool;
        }

        private void CreateSeparator(string code)
        {
            // Uses Toolbars[0], the only toolbar added by the designer; the tool is looked up on
            // that toolbar by its code.
            ToolBase item = utmBookmarkManager.Toolbars[0].Tools[code];
            item.InstanceProps.IsFirstInGroup = true;
        }

        private void AddButtonSearch()
        {
            // Adds a magnifier button inside the right edge of the search box and applies the
            // shared toolbar configuration to utmBookmarkManager.
            m_searchButton = new MonoEditorButton();
            m_searchButton.Appearance = new MonoAppearance { BackColor = Color.Transparent };
            m_searchButton.Appearance.ImageBackgroundStyle = MonoImageBackgroundStyle.Stretched;
            m_searchButton.Appearance.Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage("zoom32");
            m_searchButton.Click += new MonoEditorButtonEventHandler(SearchButton_Click);
            txtSearch.ButtonsRight.Add(m_searchButton);

            Allabex.Core.MonoViews.Utils.ToolbarUtils.Configure(utmBookmarkManager);
        }

        private void SearchButton_Click(object sender, MonoEditorButtonEventArgs e)
        {
            // Opens the shared search form seeded with the last typed text and activates the node
            // it returns, if any.
            MonoTreeNode findNode = TreeUtils.ShowSearchForm(m_ultraTree, "Поиск в закладках", m_searchText);
            if (findNode != null)
            {
                TreeUtils.ActivateNode(m_ultraTree, findNode);
            }
        }

        private void EnableToolButton(MonoTreeNode node)
        {
            if (node != null)
            {
                // The node argument only gates the null check; everything below reads
                // m_ultraTree.ActiveNode. btnSubFolder follows the item's UserItem flag.
                INode<INavigationItem> itemNode = (INode<INavigationItem>)m_ultraTree.ActiveNode.Tag;
                if (itemNode == null) return;
                BookmarkItem item = (BookmarkItem)itemNode.Data;
                if (item == null) return;
                m_toolbar.Tools["btnSubFolder"].SharedProps.Enabled = item.UserItem;
                if (itemNode.Parent != null)
                    if ((itemNode.Parent != null && itemNode.Parent.Parent != null && itemNode.Parent.Parent.IsRoot) || itemNode.Parent.IsRoot || ((BookmarkItem)itemNode.Parent.Data).UserItem)
                {
                    m_toolbar.Tools["btnDown"].SharedProps.Enabled = true;

                    // Up is enabled only when the previous visible node is on the same level. For
                    // example, a folder's first child has the folder itself above it, one level
                    // higher, so Up is off. Down is always enabled in this branch.
                    if (m_ultraTree.ActiveNode.PrevVisibleNode != null && m_ultraTree.ActiveNode.PrevVisibleNode.Level == m_ultraTree.ActiveNode.Level)
                    {
                        m_toolbar.Tools["btnUp"].SharedProps.Enabled = true;
                    }
                    else
                    {
                        m_toolbar.Tools["btnUp"].SharedProps.Enabled = false;
                    }


                    // The top node can take new folders but not deletes or separators.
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

        private INode<INavigationItem> GetItemNode(MonoTreeNode node)
        {
            // Maps a control node to a node in Tree by Code. A code starting with the top key
            // gives Tree's Root; otherwise it returns the first entry of Tree.Nodes whose Code
            // matches exactly (case-sensitive), or null. Tag must hold an INode.
            return (((INode<INavigationItem>)node.Tag).Data.Code.StartsWith(MY_BOOKMARKS_KEY) ?
                ((IBaseNode<INavigationItem>)Tree).Root : Tree.Nodes.FirstOrDefault<INode<INavigationItem>>(item => item.Data.Code == ((INode<INavigationItem>)node.Tag).Data.Code));
        }

        private void RefreshToolbar()
        {
            // The view does not refresh any toolbar itself; it only asks subscribers to do so.
            if (OperationBookmarkManager != null)
                OperationBookmarkManager(this, new BookmarkManagerEventArgs(BookmarkManagerEnum.RefreshToolbar));

        }

        private void SaveExpanded(MonoTreeNodesCollection nodeCollection)
        {
            // Depth-first walk that appends every expanded node. The list is not cleared here;
            // RestoreExpanded clears it once it has used it.
            foreach (MonoTreeNode tn in nodeCollection)
            {
                if (tn.Expanded)
                    m_nodesExpanded.Add(tn);
                SaveExpanded(tn.Nodes);
            }
        }

        private void RestoreExpanded()
        {
            foreach (MonoTreeNode node in m_nodesExpanded)
            {
                if (node != null)
                {
                    // Stored nodes belong to the cleared tree and serve only as a source of Keys.
                    // Each Key is looked up in the rebuilt tree, and a match is expanded.
                    MonoTreeNode find = TreeUtils.FindByCode(m_ultraTree, node.Key);
                    if (find != null)
                        find.Expanded = true;
                }


            }
            m_nodesExpanded.Clear();
        }
        /// <summary>
        /// Find end selected node
        /// </summary>
        private void FindItem()
        {
            // Stores the text for Enter, F3 and the search button, then searches from the top
            // node. Non-empty text with no match turns the box light coral. Without a match, the
            // previously active node is activated again.
            m_searchText = this.m_searchTextEditor.Text;
            MonoTreeNode root = m_ultraTree.Nodes[0];
            MonoTreeNode selectedNode = m_ultraTree.ActiveNode;
            MonoTreeNode findNode = m_nodeSearcher.FindByText(root, m_searchText, false, SearchComplete);

            if (findNode != null || string.IsNullOrEmpty(m_searchText))
            {
                this.m_searchTextEditor.Appearance.BackColor = Color.Empty;
            }
            else
            {
                this.m_searchTextEditor.Appearance.BackColor = Color.LightCoral;
            }

            TreeUtils.ActivateNode(m_ultraTree, findNode ?? selectedNode);
        }

        private void SearchComplete()
        {
        }
        #endregion

        #region Создание дерева

        private void CreateRootNode()
        {
            // Builds a new tree on each call, so rebuilds start from Tree's current data. Tree is
            // added as a child of the made-up top item, so its content appears beneath that node.
            m_root = NodeTree<INavigationItem>.Provider.NewTree();
            var parent = new BookmarkItem()
            {
                Name = MY_BOOKMARKS,
                Code = MY_BOOKMARKS_KEY,
                PluginName = "_",
                Image = "bookmarks",
                Enabled = true
            };
            INode<INavigationItem> node = m_root.AddChild(parent);
            if (node != null) node.AddChild(this.Tree);
        }

        public void BuildTree()
        {
            // Expanded state is captured before Clear, while the old nodes still exist. The
            // factory gives each control node the item's Code as Key and DataKey, its Name as
            // label, and its INode as Tag. RestoreExpanded runs last because it needs the new
            // nodes.
            SaveExpanded(m_ultraTree.Nodes);

            m_ultraTree.SuspendLayout();
            m_ultraTree.Nodes.Clear();
            TreeBuilder.Build(m_ultraTree, m_root, false, "",
                                                        node =>
                                                        {
                                                            MonoTreeNode treeNode = new MonoTreeNode(node.Data.Code, node.Data.Name);
                                                            treeNode.Tag = node;
                                                            treeNode.DataKey = node.Data.Code;
                                                            return treeNode;
                                                        });

            m_ultraTree.ResumeLayout();
            if (m_ultraTree.ActiveNode != null)
            {
                m_selectNode = m_ultraTree.ActiveNode;
                m_ultraTree.ActiveNode.Selected = true;
                EnableToolButton(m_ultraTree.ActiveNode);
            }
            RestoreExpanded();
        }
        #endregion


        private void PropertyForm()
        {
            if(m_ultraTree.ActiveNode == null)
                return;

            INode<INavigationItem> item = GetItemNode(m_ultraTree.ActiveNode);

            // The image is saved first because the property form may change the item's Image.
            // Cancelling puts back only the Image, not other fields the form may have edited.
            string image = item.Data.Image;
            using(FormBookmarkProperty form = new FormBookmarkProperty((BookmarkItem)item.Data))
            {
                form.ShowDialog();
                if (form.DialogResult != MonoDialogResult.OK)
                {
                    item.Data.Image = image;
                    return;
                }
            }

            // On OK, the node's label and icon are updated from the edited item, and subscribers
            // are asked to refresh the toolbar.
            m_ultraTree.ActiveNode.Text = item.Data.Name;
                m_ultraTree.ActiveNode.Override.NodeAppearance.Image = Allabex.Core.ResourceProvider.ResourceProvider.LoadImage(item.Data.Image);

            RefreshToolbar();

        }

        private bool IsLast(MonoTreeNode node)
        {
            if (node.Parent == null)
                return true;
            else
            {
                // Counts down once per sibling up to and including the node, so only the last
                // sibling reaches zero. Example with three siblings: the second gives 3, 2, 1, so
                // false; the third reaches 0, so true. A node with no parent, or one not found
                // among its siblings, gives true.
                int count = node.Parent.Nodes.Count;
                foreach (MonoTreeNode tn in node.Parent.Nodes)
                {
                    count--;
                    if (tn == node)
                    {
                        return count == 0;
                    }
                }
            }
            return true;
        }
    }
}
