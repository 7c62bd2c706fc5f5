/*
 * Edits messaging-server settings for the selected navigator node. The arguments are the navigator
 * controller and the node's property table. The DBNAME, AGENT_INTERVAL and CLEAR_INTERVAL values
 * are converted to strings and passed to the edit form, together with the name GetNodeDB returns
 * for the node. The form's icon is copied from the node. The node is refreshed only when the form
 * closes with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Allabex.Core.Plugins;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин настроек для сервера сообщений
	/// </summary>
	[PluginArguments("NAVIGATOR", "PROPERTIES")]
	public class ConfigureMessagingServer : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 2)
				throw new Exception("Неверное число аргументов вызова");
		}

		/// <summary>
		/// Основная часть плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

			var properties = (Hashtable)argumentsList[1];

			// Текущий выбранный узел
			object selectedNode = navigatorController.GetSelectedNode();

			// The value from GetNodeDB is what the form receives as its server argument.
			string server = navigatorController.GetNodeDB(selectedNode);
			
			// A missing key makes the indexer return null and ToString throw, so all three keys
			// are required.
			string data_base = properties["DBNAME"].ToString();
			string agentInterval = properties["AGENT_INTERVAL"].ToString();
			string clearInterval = properties["CLEAR_INTERVAL"].ToString();

			var form = new FormEditMessagingServer(server, data_base, agentInterval, clearInterval);

			Utils.SetIconFormNode(form, selectedNode);

			if (form.ShowDialog() == DialogResult.OK)
				navigatorController.RefreshNode(selectedNode);

			return null;
		}
	}
}
