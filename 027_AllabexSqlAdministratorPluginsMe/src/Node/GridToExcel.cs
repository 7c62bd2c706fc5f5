/*
 * Asks the navigator controller, its only argument, to save its current grid to Excel. All the
 * work is done by the controller's SaveGridToExcel, and the plugin returns null.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	[PluginArguments("NAVIGATOR")]
	class GridToExcel : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}


		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

			navigatorController.SaveGridToExcel();
			
			return null;
		}
	}
}
