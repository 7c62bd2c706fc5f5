/*
 * Shows the groups of one user in the selected node's database. The arguments are the navigator
 * controller and the user's property table. Its NAME key is required, since a missing key makes
 * ToString throw. The form is shown modally and null is returned without refreshing anything.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	[PluginArguments("NAVIGATOR", "PROPERTIES")]
	class ShowUserGroups : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 2)
				throw new Exception("Неверное число аргументов вызова");
		}


		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
			Hashtable properties = (Hashtable)argumentsList[1];

			object node = navigatorController.GetSelectedNode();
			string user = properties["NAME"].ToString();

			var backUpForm = new FormUserGroups(navigatorController.GetNodeDB(node), user);

			backUpForm.ShowDialog();

			return null;
		}
	}
}
