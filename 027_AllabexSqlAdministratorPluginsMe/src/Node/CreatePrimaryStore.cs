/*
 * Navigator command that opens the primary store editor for the server and database of the
 * selected node. When the dialog returns OK, it refreshes the navigator through RefreshParentNode,
 * passing the store name the form reports.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    public class CreatePrimaryStore:Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            // Only the navigator controller is expected.
            if (argumentsList.Count != 1)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            FormEditPrimaryStore form = new FormEditPrimaryStore(navigatorController.GetNodeServer(selectedNode),
                                                                navigatorController.GetNodeDB(selectedNode));
            WinViews.Utils.SetIconFormNode(form, selectedNode);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // If the form also created a new database, move up one node first, so the refresh
                // starts from the selected node's parent instead of the node itself.
                if (form.NewDbCreated)
                {
                    selectedNode = navigatorController.GetParentNode(selectedNode);
                }
                // Runs only on OK; any other dialog result leaves the navigator as it was.
                navigatorController.RefreshParentNode(selectedNode, form.PrimaryStoreName);

            }
            return null;
        }
    }
}
