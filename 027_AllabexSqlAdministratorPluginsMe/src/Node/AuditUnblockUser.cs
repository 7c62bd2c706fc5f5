/*
 * Menu plugin that unblocks a single user: it reads the name entry of the property table and hands
 * it to the controller's AuditUnblockUser, then refreshes the selected node.
 */
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    public class AuditUnblockUser : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new System.ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new System.Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            var nc = (SqlAdminNavigatorController)argumentsList[0];
            var properties = (Hashtable)argumentsList[1];

            // The key here is lowercase name; if that entry is missing, ToString throws before
            // AuditUnblockUser is called.
            string stateName = properties["name"].ToString();
            var node = nc.GetSelectedNode();

            nc.AuditUnblockUser(stateName);

            nc.RefreshNode(node);
            return null;
        }
    }
}
