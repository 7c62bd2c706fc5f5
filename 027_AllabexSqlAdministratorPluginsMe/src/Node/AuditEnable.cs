/*
 * A navigator menu command that turns auditing on through the navigator controller and then
 * reloads the selected tree node. It expects exactly one argument, the controller, as its plugin
 * attribute declares.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    public class AuditEnable : Plugin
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
            var navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            var selectedNode = navigatorController.GetSelectedNode();
            // The selected node is read before the state change, so the same node is the one
            // refreshed afterward.
            navigatorController.SetAuditState(true);
            navigatorController.RefreshNode(selectedNode);
            return null;
        }
    }
}
