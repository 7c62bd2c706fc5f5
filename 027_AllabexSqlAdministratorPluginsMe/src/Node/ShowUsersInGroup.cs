/*
 * Menu plugin that opens a modal window listing the users of a group. The group name comes from
 * the NAME entry of the property table, and the database comes from the selected node.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Показать пользователей в группе
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ShowUsersInGroup : Plugin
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
            // A missing NAME entry makes ToString throw before the form is created.
            string roleName = properties["NAME"].ToString();
            string dataBase = nc.GetNodeDB(node);

            // The form receives the database first and the role name second; closing it triggers
            // no refresh.
            FormUsersInGroup frmUig = new FormUsersInGroup(dataBase, roleName);
            frmUig.ShowDialog();

            return null;
        }
    }
}
