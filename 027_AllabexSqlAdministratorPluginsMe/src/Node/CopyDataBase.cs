/*
 * Copies the database of the selected navigator node through a modal form built from its name. On
 * an OK result it refreshes the parent of the selected node, passing the new database name that
 * the form exposes.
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
    class CopyDataBase : Plugin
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
            FormCreateTestDataBase formCreateTestDataBase = new FormCreateTestDataBase(dbName);
            // Only an OK result refreshes the tree, and cancelling leaves it untouched. NewDbName
            // is read after the form has closed, and the selected node is fetched again at that
            // moment.
            if (formCreateTestDataBase.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                navigatorController.RefreshParentNode(navigatorController.GetSelectedNode(), formCreateTestDataBase.NewDbName);
            }
            return null;
        }
    }
}
