using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A click on a tool of a view's toolbar: the plug-in to run, the tool's navigation item, its
    /// code and whether a state tool is checked.
    /// </summary>
    public class ToolbarEventArgs : EventArgs
    {
        public ToolbarEventArgs(string pluginName, INavigationItem navigationItem)
            : this(pluginName, navigationItem, null, false)
        {
        }

        public ToolbarEventArgs(string pluginName, INavigationItem navigationItem, string code, bool isChecked)
        {
            PluginName = pluginName;
            NavigationItem = navigationItem;
            Code = code;
            IsChecked = isChecked;
        }

        public ToolbarEventArgs(string pluginName, INavigationItem navigationItem, string code, bool isChecked, Allabex.Core.DomainModels.IOutcomeInfo outcomeInfo)
            : this(pluginName, navigationItem, code, isChecked)
        {
            OutcomeInfo = outcomeInfo;
        }

        public string PluginName { get; private set; }

        public INavigationItem NavigationItem { get; private set; }

        /// <summary>Code of the tool as the toolbar was given it.</summary>
        public string Code { get; private set; }

        /// <summary>The tool is a state button and is checked.</summary>
        public bool IsChecked { get; private set; }

        /// <summary>Outcome of the view the tool was clicked in (null when not given).</summary>
        public Allabex.Core.DomainModels.IOutcomeInfo OutcomeInfo { get; private set; }
    }
}
