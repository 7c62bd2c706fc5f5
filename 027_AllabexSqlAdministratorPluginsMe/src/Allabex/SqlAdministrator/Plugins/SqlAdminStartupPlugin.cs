/*
 * Startup plugin that wires the SQL administrator's main menu and navigator together. It gives the
 * base startup sequence its own menu and navigator controllers and no cache controller. After each
 * controller is built, it links that controller to the other one. When the base class draws each
 * part, it binds a WinForms view to that controller. Menu and navigator drawing finish
 * independently, so two flags record which one is done, and the navigator's AfterDrawInit runs
 * from whichever draw completes second.
 */
using Allabex.Core.Plugins;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainControllers;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;

namespace Allabex.SqlAdministrator.Plugins
{
    public class SqlAdminStartupPlugin : Core.Plugins.StartUpPlugin
    {
        /// <summary>
        /// Set once the main menu view is bound; DrawNavigator reads it to decide whether post-draw
        /// setup can run yet.
        /// </summary>
        private bool m_menuDrawn = false;
        /// <summary>
        /// Set once the navigator view is bound; DrawMainMenu reads it to decide whether post-draw
        /// setup can run yet.
        /// </summary>
        private bool m_navigatorDrawn = false;

        /// <summary>
        /// Supplies no cache controller for this application.
        /// </summary>
        protected override Core.DomainControllers.CacheController CreateCacheController()
        {
            return null;
        }

        protected override MainMenuController CreateMenuController()
        {
            return new SqlAdminMainMenuController();
        }

        protected override NavigatorController CreateNavigatorController()
        {
            // The cast requires m_menuController to already hold the SqlAdminMainMenuController
            // created above, because the navigator controller is built around it.
            return new SqlAdminNavigatorController((SqlAdminMainMenuController)m_menuController);
        }

        protected override void BuildMainMenu()
        {
            base.BuildMainMenu();

            // Runs after the base build, so the menu controller is linked to whatever navigator
            // controller exists at that point.
            m_menuController.NavigatorController = m_navigatorController;
        }

        protected override void BuildNavigator()
        {
            base.BuildNavigator();

            m_navigatorController.MainMenuController = m_menuController;
        }

        protected override void InitializeBookmarks()
        {
        }

        protected override void DrawNavigator(object sender, Core.Multithreading.CompleteState completeState)
        {
            base.DrawNavigator(sender, completeState);

            PropertiesView.PropertiesForm.Show();

            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)this.m_navigatorController;
            ((SqlAdminMainMenuController)this.m_menuController).BindNavigator(navigatorController);

            Views.ISqlAdminNavigatorView sqlNavigatorView = new WinViews.SqlAdminNavigatorView(navigatorController.ViewUI);
            ((SqlAdminNavigatorView)sqlNavigatorView).ValueGetter = new ArgumentValueGetter(navigatorController.GetArgumentValueLeaf);
            navigatorController.BindView(sqlNavigatorView);

            m_navigatorDrawn = true;
            // If the menu is already drawn, this is the second draw to finish, so post-draw init
            // runs now; otherwise DrawMainMenu runs it later.
            if (m_menuDrawn)
            {
                navigatorController.AfterDrawInit();
            }
        }

        protected override void DrawMainMenu(object sender, Core.Multithreading.CompleteState completeState)
        {
            base.DrawMainMenu(sender, completeState);

            SqlAdminMainMenuController menuController = (SqlAdminMainMenuController)this.m_menuController;
            menuController.BindView(new WinViews.SqlAdminMainMenuView(menuController.ViewUI));

            m_menuDrawn = true;
            // Mirror of the check in DrawNavigator, so AfterDrawInit runs once both views are
            // bound, whatever order the draws finish in.
            if (m_navigatorDrawn)
            {
                ((SqlAdminNavigatorController)(this.m_navigatorController)).AfterDrawInit();
            }
        }
    }
}
