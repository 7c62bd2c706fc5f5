/*
 * Renames the selected node's database through a modal form created with its current name. It then
 * refreshes the parent of the selected node, using the new name the form reports.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class RenameDataBase : Plugin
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
            string dbName = navigatorController.GetNodeDB(selectedNode);
            FormRenameDataBase formRenameDataBase = new FormRenameDataBase(dbName);
            // Only an OK result refreshes the tree. At that point the selected node is read again,
            // and NewDbName is taken from the closed form.
            if (formRenameDataBase.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                navigatorController.RefreshParentNode(navigatorController.GetSelectedNode(), formRenameDataBase.NewDbName);
            }
            return null;
        }
    }
}
