using System;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;

namespace Allabex.Core.DomainControllers.Presenters
{
    /// <summary>
    /// Presenter of the main menu: draws its view from the navigation tree and activates the child
    /// windows the window list names; a tool clicked runs the task its item names.
    /// </summary>
    public class MainMenuPresenter : IDisposable, ITaskArgumentsProvider
    {
        private INavigationItem m_clickedItem;

        public MainMenuPresenter(IMainMenuView view)
        {
            View = view;
            View.ToolClick += OnToolClick;
        }

        /// <summary>
        /// The menu and toolbars have been drawn from the navigation tree.
        /// </summary>
        public event EventHandler<OutcomeEventArgs> Opened;

        public IMainMenuView View { get; private set; }

        /// <summary>
        /// Draws the menu and toolbars from <paramref name="outcomeInfo"/> (the navigation tree).
        /// </summary>
        public void Open(IOutcomeInfo outcomeInfo)
        {
            View.OutcomeInfo = outcomeInfo;
            if (!View.IsInitialized)
            {
                View.Configure();
                View.IsInitialized = true;
            }
            View.Draw();
            var opened = Opened;
            if (opened != null)
                opened(this, new OutcomeEventArgs(outcomeInfo.Outcome));
        }

        /// <summary>
        /// Runs the task the clicked item names; the task's parameters get the values of
        /// <see cref="GetArgumentValue"/>.
        /// </summary>
        private void OnToolClick(object sender, MainMenuEventArgs e)
        {
            var item = e.NavigationItem;
            if (item == null || string.IsNullOrEmpty(item.PluginName))
                return;
            m_clickedItem = item;
            try
            {
                RunTask(item, this);
            }
            finally
            {
                m_clickedItem = null;
            }
        }

        /// <summary>
        /// Runs the task <paramref name="item"/> names (its plug-in name: "task", "task(param='value')"
        /// or "type@assembly" for the task registered under the type's name, else the plug-in itself)
        /// with the parameter values of <paramref name="provider"/>; a failure is shown and logged.
        /// </summary>
        public static void RunTask(INavigationItem item, ITaskArgumentsProvider provider)
        {
            try
            {
                var pluginName = item.PluginName;
                var at = pluginName.IndexOf('@');
                if (at < 0 || TaskProvider.Tasks.ContainsKey(pluginName.Substring(0, at)))
                    PluginHandler.ExecuteTask(provider, new BasePluginEventArgs(at < 0 ? pluginName : pluginName.Substring(0, at)));
                else
                    PluginHandler.Execute(pluginName, provider.GetArgumentValue, null);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError(string.Format("Ошибка при выполнении команды \"{0}\"", item.Name), ex);
            }
        }

        /// <summary>
        /// Values of the main-menu tasks' parameters: the presenter, the main window, the code of the
        /// clicked item and the main data source.
        /// </summary>
        public object GetArgumentValue(string argumentKey)
        {
            switch (argumentKey)
            {
                case "presenter":
                    return this;
                case "mainForm":
                    return View.GetMainForm();
                case "code":
                case "toolCode":
                    return m_clickedItem == null ? null : m_clickedItem.Code;
                case "dataSource":
                    return ApplicationContext.Current == null ? null : ApplicationContext.Current.MainDataSource;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Activates the child window of the number in the window list.
        /// </summary>
        public void ActivateChild(int childNum)
        {
            View.ActivateChild(childNum);
        }

        public void Dispose()
        {
            View.Dispose();
        }
    }
}
