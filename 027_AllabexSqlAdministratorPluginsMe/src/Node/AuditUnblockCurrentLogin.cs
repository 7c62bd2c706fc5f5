/*
 * Unblocks one or more selected server-level logins once the user confirms. The arguments are the
 * navigator controller and an array of property tables, one for each chosen login. Each table's
 * UID and NAME become a pair. The pairs go with the selected node's database to SetBlockLogin,
 * with the flag set to false. The HTML report it returns is shown in a modal form, and then the
 * node is refreshed. An empty selection or a cancelled prompt ends the run with nothing changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Allabex.Core.DomainObjects;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин разблокирует имя входа к БД (уровень сервера)
	/// </summary>
	[PluginArguments("NAVIGATOR", "VALUES")]
	public class AuditUnblockCurrentLogin : Plugin
	{
		/// <summary>
		/// Проверка аргументов на удовлетворение условиям запуска плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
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

			//Набор выбранных имен входа
			var properties = (Hashtable[])argumentsList[1];

			if (properties == null || properties.Length == 0)
				return null;

			string description;

			// A single login is named in the question. For more logins only the count is given, so
			// three selected logins produce a question containing 3.
			if (properties.Length == 1)
				description = string.Format("Вы действительно хотите разблокировать имя входа '{0}' ?", properties[0]["NAME"]);
			else
				description = string.Format("Вы действительно хотите разблокировать {0} имя(ен) входа ?", properties.Length);

			if (ChooseBox.Show(description, "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Question) != ChooseBoxDialogResult.Ok)
				return null;

			var items = new List<string[]>();

			// Each pair is {UID, NAME}. If either key is missing, the indexer returns null and
			// ToString throws.
			foreach (Hashtable property in properties)
				items.Add(new[] { property["UID"].ToString(), property["NAME"].ToString() });

			object selectedNode = navigatorController.GetSelectedNode();

			string baseName = navigatorController.GetNodeDB(selectedNode);

			HtmlResult result = navigatorController.SetBlockLogin(baseName, items.ToArray(), false);
			using (var formInfo = new HtmlForm("Результат", result.HtmlCode, false))
				formInfo.ShowDialog();

			// The refresh runs only after the report form has been closed and disposed.
			navigatorController.RefreshNode(selectedNode);

			return null;
		}
	}
}
