/*
 * Menu command that shows the application help with the main window as its owner, ignoring any
 * arguments and returning null.
 */
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Utils;

namespace Allabex.SqlAdministrator.Plugins.Menu.Help
{
    class HelpContext : Plugin
    {
        protected override object InternalExec(ArrayList argumentsList)
        {
            HelpManager.ShowHelp(Core.WinViews.WinViews.MainForm);

            return null;
        }
    }
}
