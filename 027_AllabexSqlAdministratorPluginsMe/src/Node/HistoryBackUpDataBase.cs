/*
 * Shows a modal backup history dialog for the database of the selected navigator node. It takes
 * the navigator controller as its single argument.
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
    class HistoryBackUpDataBase : Plugin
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
            // The dialog is shown modally and is not disposed here. Its result is ignored and the
            // tree is not refreshed.
            var dialog = new FormHistoryBackUpDataBase(navigatorController.GetNodeDB(selectedNode));
            dialog.ShowDialog();
            return null;
        }
    }
}
