/*
 * Menu plugin that opens a modal profile-copy form for the user named in the NAME property, in the
 * database of the selected node; no refresh follows.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ProfileCopyFrom : Plugin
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
            string userName = properties["NAME"].ToString();
            string dataBase = nc.GetNodeDB(node);

            // The form receives the database first and the user name second.
            FormProfileCopy frmPC = new FormProfileCopy(dataBase, userName);
            frmPC.ShowDialog();

            return null;
        }
    }
}
