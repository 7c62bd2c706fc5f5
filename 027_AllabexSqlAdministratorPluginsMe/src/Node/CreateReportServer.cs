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
	/// Плагин создания ReportServer
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class CreateReportServer : Plugin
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
			//имя сервера
			string server = navigatorController.GetNodeServer(selectedNode);
			//имя БД
			string baseName = navigatorController.GetNodeDB(selectedNode);

			// The form gets both the server and the database of the selected node.
			var formNetServer = new FormEditReportServer(server, baseName);
			// The form takes the icon of the node it was opened from.
			Utils.SetIconFormNode(formNetServer, selectedNode);

			// The node is refreshed only when the form closes with OK.
			if (formNetServer.ShowDialog() == DialogResult.OK)
				navigatorController.RefreshNode(selectedNode);

			return null;
		}
	}
}
