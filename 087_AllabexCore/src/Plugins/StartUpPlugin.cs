using System.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.UI;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// The plug-in a start-up module runs once the main window is shown: makes the cache, main menu
    /// and navigator controllers, loads the menu and the navigator tree in the background and draws
    /// each in the views the main window registered (<see cref="IMainMenuViewUI"/>,
    /// <see cref="INavigatorViewUI"/>).
    /// </summary>
    public abstract class StartUpPlugin : Plugin
    {
        private const int MENU_OPERATION = 1;
        private const int NAVIGATOR_OPERATION = 2;

        protected CacheController m_cacheController;

        protected MainMenuController m_menuController;

        protected NavigatorController m_navigatorController;

        protected override void CheckArguments(ArrayList argumentsList)
        {
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            // Both controllers exist before either is built, so each build may link to the other.
            m_cacheController = CreateCacheController();
            m_menuController = CreateMenuController();
            m_navigatorController = CreateNavigatorController();
            BuildMainMenu();
            BuildNavigator();
            InitializeBookmarks();

            var menu = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, MENU_OPERATION,
                new BackgroundHelper(m_menuController.LoadMenu), DrawMainMenu, OnFailed);
            if (menu != null)
                menu.ExecuteOperation("Построение главного меню");

            var navigator = MTManager.GetBGHandler(BGHandlerTypes.Forced, this, NAVIGATOR_OPERATION,
                new BackgroundHelper(m_navigatorController.LoadTree), DrawNavigator, OnFailed);
            if (navigator != null)
                navigator.ExecuteOperation("Построение навигатора");
            return null;
        }

        protected abstract CacheController CreateCacheController();

        protected abstract MainMenuController CreateMenuController();

        protected abstract NavigatorController CreateNavigatorController();

        /// <summary>
        /// Prepares the model of the main menu for the user.
        /// </summary>
        protected virtual void BuildMainMenu()
        {
            m_menuController.PrepareModel(null, SystemSettings.Instance.UserName);
        }

        /// <summary>
        /// Sets up the model of the navigator on the application's connection.
        /// </summary>
        protected virtual void BuildNavigator()
        {
            var context = ApplicationContext.Current;
            m_navigatorController.Initialize(context == null ? null : context.ConnectionSettings, null);
        }

        /// <summary>
        /// Sets up the user's bookmarks.
        /// </summary>
        protected virtual void InitializeBookmarks()
        {
        }

        /// <summary>
        /// The navigator tree is loaded: draws it in the navigator view, with the node context menu
        /// when the view offers one.
        /// </summary>
        protected virtual void DrawNavigator(object sender, CompleteState completeState)
        {
            if (completeState != CompleteState.Success)
                return;
            m_navigatorController.ViewUI = ViewProvider.ResolveView<INavigatorViewUI>();
            var contextMenuView = m_navigatorController.ViewUI as IContextMenuView<ILeaf>;
            if (contextMenuView != null)
                m_navigatorController.InitContextMenu(contextMenuView, m_navigatorController);
            m_navigatorController.DrawTree();
        }

        /// <summary>
        /// The main menu is loaded: draws it in the main menu view.
        /// </summary>
        protected virtual void DrawMainMenu(object sender, CompleteState completeState)
        {
            if (completeState != CompleteState.Success)
                return;
            m_menuController.ViewUI = ViewProvider.ResolveView<IMainMenuViewUI>();
            m_menuController.DrawMenu();
        }

        private void OnFailed(object sender, System.Exception error)
        {
            ErrorHelper.ShowError("Запуск приложения", error);
        }
    }
}
