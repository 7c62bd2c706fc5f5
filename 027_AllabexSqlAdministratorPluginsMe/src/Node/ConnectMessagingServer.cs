using System;
using System.Windows.Forms;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин подключения к серверу коммтикации в ручную
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class ConnectMessagingServer : Plugin
	{
		/// <summary>
		/// Проверка аргументов на удовлетворение условиям запуска плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override void CheckArguments(ArrayList argumentsList)
		{
			// One argument, the navigator controller, is required.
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

			//Выбранный узел
			object selectedNode = navigatorController.GetSelectedNode();
			//Имя БД выбранного узла
			string baseName = navigatorController.GetNodeDB(selectedNode);

			// Only the database name is passed; the form gathers the connection details.
			var form = new FormConnectMessagingServer(baseName);

			Utils.SetIconFormNode(form, selectedNode);

			// A cancelled form leaves the node unrefreshed.
			if (form.ShowDialog() == DialogResult.OK)
				navigatorController.RefreshNode(selectedNode);

			return null;
		}
	}
}
