/*
 * Shows a modal server properties form filled from the information the operations controller
 * returns. It takes no call arguments.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments]
    class ServerProperties : Plugin
    {
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
			if (argumentsList.Count != 0)
				throw new Exception("Неверное число аргументов вызова");
		}

        protected override object InternalExec(ArrayList argumentsList)
        {
            var info = DBServerOperationsController.GetServerInfo();
            // When no server information comes back, the command returns quietly, without opening
            // the form or showing a message.
            if (info == null)
            {
                return null;
            }
            var formserverinformation=new FormServerProperties(info);
            formserverinformation.ShowDialog();
            return null;
        }
    }
}
