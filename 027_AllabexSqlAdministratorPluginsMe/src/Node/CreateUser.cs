/*
 * Navigator command that opens a blank user form for the database of the selected node. Unless the
 * form is cancelled, it refreshes the node, passing the new user's name.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class CreateUser : Plugin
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

            FormEditUser editUserForm = new FormEditUser(navigatorController.GetNodeDB(selectedNode));

            // Any result other than Cancel counts as success, so a dialog closed with OK, or any
            // other non-Cancel result, triggers the refresh.
            if (editUserForm.ShowDialog() != DialogResult.Cancel)
            {
                // Reads the selection again after the modal dialog rather than reusing
                // selectedNode, so the refreshed node is whatever is selected when the form
                // closes.
                var node = navigatorController.GetSelectedNode();
                navigatorController.RefreshNode(node, editUserForm.NewUserName);
            }
            return null;

        }
    }

}
