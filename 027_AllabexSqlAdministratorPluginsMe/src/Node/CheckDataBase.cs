/*
 * Opens a modal database check dialog for the database behind the node selected in the navigator.
 * The navigator controller arrives as the only call argument.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class CheckDataBase : Plugin
    {
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}

        protected override object InternalExec(ArrayList argumentsList)
        {
            var navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            var selectedNode = navigatorController.GetSelectedNode();
            // The using block disposes the dialog once ShowDialog returns, whatever the user
            // chose. The dialog result is ignored and nothing in the tree is refreshed.
            using (var dialog = new FormCheckDataBase(navigatorController.GetNodeDB(selectedNode)))
                dialog.ShowDialog();
            return null;
        }
    }
}
