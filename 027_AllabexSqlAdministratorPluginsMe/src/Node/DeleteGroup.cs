/*
 * Menu plugin that deletes a group through a modal form. The role name comes from the NAME entry
 * of the property table, and the database comes from the selected node. Both values go to
 * FormDeleteGroup.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class DeleteGroup : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController nc = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable properties = (Hashtable)argumentsList[1];

            object node = nc.GetSelectedNode();
            // A missing NAME entry makes ToString throw before the form opens.
            string roleName = properties["NAME"].ToString();
            string dataBase = nc.GetNodeDB(node);

            FormDeleteGroup frmDelete = new FormDeleteGroup(dataBase, roleName);
            // Any dialog result other than Cancel refreshes the node, not only OK.
            if (frmDelete.ShowDialog() != DialogResult.Cancel)
                nc.RefreshNode(node);

            return null;
        }
    }
}
