/*
 * Opens a backup form built from the Code of the navigator leaf behind the selected node, rather
 * than from the node's database name as the other node commands use.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class SSASBackupBD : Plugin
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
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            // GetNodeLeaf must return a leaf here, because a null result makes the Code access
            // below throw.
            NavigatorLeaf navigatorLeaf = navigatorController.GetNodeLeaf(selectedNode);

		    // The dialog's result is ignored and the node is not refreshed afterward.
		    FormSSASBackupDB dlg = new FormSSASBackupDB(navigatorLeaf.Code);
            dlg.ShowDialog();           
			return null;
		}
    }
}
