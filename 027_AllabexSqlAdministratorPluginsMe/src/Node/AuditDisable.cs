/*
 * Menu plugin that switches auditing off through the navigator controller and then refreshes the
 * selected node so its display shows the new state.
 */
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using System;
using System.Collections;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    public class AuditDisable : Plugin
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
            var nc = (SqlAdminNavigatorController)argumentsList[0];
            object node = nc.GetSelectedNode();
            // SetAuditState receives only the flag false and no node or database; the selected
            // node is fetched first so that the refresh afterwards reloads that same node.
            nc.SetAuditState(false);
            nc.RefreshNode(node);

            return null;
        }   
    }
}
