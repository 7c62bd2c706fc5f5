/*
 * Opens the reindexing dialog for the database of the navigator's selected node, with the
 * navigator controller as the only argument. The form is shown modally and is not disposed here.
 * Its result is ignored and null is returned.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин запуска переиндексации БД
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class ReIndexationDataBase : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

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
			object selectedNode = navigatorController.GetSelectedNode();
			// The database name is all the form receives, and the node is not refreshed
			// afterwards.
			string baseName = navigatorController.GetNodeDB(selectedNode);

			var formInfo = new FormReIndexationDataBase(baseName);
			formInfo.ShowDialog();
			
			return null;
		}
	}
}
