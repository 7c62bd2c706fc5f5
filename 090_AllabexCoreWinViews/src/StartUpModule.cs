using System;
using System.Reflection;
using Allabex.Core.Plugins;
using Allabex.Core.Tasks;

namespace Allabex.Core.WinViews
{
    /// <summary>
    /// The start-up module of an application: once the main window is shown, it builds its parts and
    /// runs the start-up plug-in named by the <see cref="TaskAttribute"/> of its
    /// <see cref="StartUpMethod"/> ("type@assembly").
    /// </summary>
    public abstract class StartUpModule
    {
        /// <summary>
        /// The start-up plug-in to run; taken from the <see cref="TaskAttribute"/> of
        /// <see cref="StartUpMethod"/> when not set.
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Builds the main menu, the cache tree and the navigator, then runs the start-up plug-in.
        /// </summary>
        public virtual void StartUpMethod()
        {
            BuildMainMenu();
            BuildCacheTree();
            BuildNavigator();
            var plugin = PluginName ?? StartUpPluginName(GetType());
            if (!string.IsNullOrEmpty(plugin))
                PluginHandler.Execute(plugin, GetArgumentValue, null);
        }

        /// <summary>
        /// The plug-in named by the <see cref="TaskAttribute"/> of the module type's StartUpMethod.
        /// </summary>
        public static string StartUpPluginName(Type moduleType)
        {
            var method = moduleType.GetMethod("StartUpMethod", BindingFlags.Public | BindingFlags.Instance);
            var task = method == null ? null : (TaskAttribute)Attribute.GetCustomAttribute(method, typeof(TaskAttribute));
            return task == null ? null : task.ID;
        }

        /// <summary>
        /// Arguments of the start-up plug-in: "MAINFORM" is the main window.
        /// </summary>
        protected virtual object GetArgumentValue(string argumentKey)
        {
            return argumentKey == "MAINFORM" ? WinViews.MainForm : null;
        }

        protected virtual void BuildMainMenu()
        {
        }

        protected virtual void BuildCacheTree()
        {
        }

        protected virtual void BuildNavigator()
        {
        }
    }
}
