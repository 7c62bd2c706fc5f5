/*
 * Opens the backup dialog for the database of the navigator's selected node. The single argument
 * is the navigator controller. The form gets the node's database name, is shown modally and is
 * disposed afterwards. The plugin returns null whatever the dialog result.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин сохранения базы данных
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class BackUpDataBase : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			// Only a list of exactly one item, the controller, passes.
			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}


		/// <summary>
		/// Основная часть плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

			object node = navigatorController.GetSelectedNode();
			using (var backUpForm = new FormBackUpDataBase(navigatorController.GetNodeDB(node)))
			{
				backUpForm.ShowDialog();
			}
			
			return null;
		}
	}
}
