/*
 * Drives the main menu of the SQL administrator: it picks the menu-building command for the
 * configured server type and keeps a node-specific menu item in step with the navigator's
 * selection. BindView must run before any navigator event fires, because MenuView throws while no
 * view is set. BindNavigator hooks two handlers. The first hides the node item before the
 * selection moves. The second rebuilds the item from SqlAdminMainMenuModel for the new node's type
 * and database. GetCurrentDb and the after-change handler both cast the base NavigatorController
 * to SqlAdminNavigatorController.
 */
using System;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Nodes;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;
using Allabex.Core.ServiceHelper;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers.UI;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.SqlAdministrator.Views;


namespace Allabex.SqlAdministrator.DomainControllers
{
    public class SqlAdminMainMenuController : MainMenuController
    {
        #region Поля и свойства

        /// <summary>
        /// Stays null until BindView assigns it; read it only through MenuView.
        /// </summary>
        private ISqlAdminMainMenuView m_mainMenuView;

        /// <summary>
        /// The getter throws a plain Exception instead of returning null, so a selection event
        /// raised before BindView fails loudly rather than silently doing nothing.
        /// </summary>
        private ISqlAdminMainMenuView MenuView
        {
            get
            {
                if (m_mainMenuView == null)
                    throw new Exception("Не инициализировано представление меню.");

                return m_mainMenuView;
            }
            set { m_mainMenuView = value; }
        }
        /// <summary>
        /// A single instance is shared by the selection handler and GetNodeItems, so both read
        /// menus from the same model.
        /// </summary>
        private readonly SqlAdminMainMenuModel m_menuModel = new SqlAdminMainMenuModel();
        #endregion

        #region Методы

        /// <summary>
        /// The base preparation runs first and m_command is replaced afterwards. Every server type
        /// other than ServerType.SQLServer falls through to the SSAS menu.
        /// </summary>
        public override void PrepareModel(string sqlStatment, string userName)
        {
            base.PrepareModel(sqlStatment,userName);
            if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer)
                m_command = new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminMainMenuHelper().GetSqlServerMenu);
            else
                m_command = new DomainCommand<ITreeStruct<ILeaf>>(new SqlAdminMainMenuHelper().GetSSASMenu);
        }

        public void BindNavigator(SqlAdminNavigatorController navigatorController)
        {
            if (navigatorController == null)
                throw new ArgumentNullException("navigatorController", "Не инициализирован контроллер навигатора");

            // Each call adds another subscription, so binding the same navigator twice makes every
            // handler run twice per selection change.
            navigatorController.BeforeSelectedNodeChanged += BeforeSelectedNodeChangedHandler;
            navigatorController.AfterSelectedNodeChanged += AfterSelectedNodeChangedHandler;
        }

        private void BeforeSelectedNodeChangedHandler(object sender, NavigatorLeaf leaf)
        {
            // Hiding before the selection changes keeps the previous node's commands from staying
            // visible while the new menu is built.
            MenuView.HideNodeMenuItem();
        }

        private void AfterSelectedNodeChangedHandler(object sender, NavigatorLeaf leaf)
        {
            // The current database comes from the navigator's selected node, so the same node type
            // can yield different items in different databases.
            ILeaf node = m_menuModel.GetNodeMenu(leaf.SqlAdminNodeType, GetCurrentDb());
            node.Name = leaf.SqlAdminDescription;
            // A node type with no commands leaves the item hidden and skips the replace step.
            if (node.Items.Count == 0)
            {
                MenuView.HideNodeMenuItem();
                return;
            }

            MenuView.ShowNodeMenuItem();

            // Throws InvalidCastException if the base navigator controller is not a
            // SqlAdminNavigatorController.
            SqlAdminNavigatorController sussssmNavigatorController = (SqlAdminNavigatorController)base.NavigatorController;
            // The navigator's Filter is wrapped as the menu filter, so the navigator decides which
            // items the replaced menu shows.
            MenuView.ReplaceNodeMenuItem(node, new FilterMenu<ILeaf>(sussssmNavigatorController.Filter));
        }

        public void BindView(ISqlAdminMainMenuView menuView)
        {
            if (menuView == null)
                throw new ArgumentNullException("menuView", "Не инициализировано отображению меню");

            MenuView = menuView;
        }

        /// <summary>
        /// Для того, чтобы при открытии нового окна добавлять все строчки меню, а не одну, 
        /// для каждого типа нужно добавить свой метод
        /// </summary>
        /// <param name="nodeType">Тип выделенного элемента</param>
        /// <returns>ITreeStruct</returns>
        public ITreeStruct<ILeaf> GetNodeItems(SqlAdminNodeType nodeType)
        {
            // Only the children of the returned leaf are copied into a fresh TreeStructure. The
            // leaf itself is left out, so the caller receives every menu line as a top-level item.
            ILeaf leaf = m_menuModel.GetNodeMenu(nodeType, GetCurrentDb());
            ITreeStruct<ILeaf> newleafTree = new TreeStructure();
            foreach (ILeaf item in leaf.Items)
            {
                newleafTree.Items.Add(item);
            }
            return newleafTree;
        }
        private string GetCurrentDb()
        {
            SqlAdminNavigatorController navController = (SqlAdminNavigatorController)base.NavigatorController;
            object node = navController.GetSelectedNode();
            // With nothing selected the database name is the empty string, not null.
            if (node == null) return "";
            return navController.GetNodeDB(node);
        }
        #endregion

    }
}
