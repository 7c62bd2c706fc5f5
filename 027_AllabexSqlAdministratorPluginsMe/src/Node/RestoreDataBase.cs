/*
 * Restores a database from the files recorded on the selected navigator node and can then recreate
 * its users. The node's leaf supplies a FilesTable DataTable, which goes to the restore form with
 * the database name. After OK, a database node has its parent refreshed and other node types are
 * refreshed themselves, each with the form's new database name. If the form asks for it, the
 * RestoreUsers plugin then runs with a null slot and the new name.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин восстановления базы данных
	/// </summary>
	[PluginArguments("NAVIGATOR")]
    class RestoreDataBase : Plugin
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

			// Текущий выбранный узел
			object selectedNode = navigatorController.GetSelectedNode();
			NavigatorLeaf nodeLeaf = navigatorController.GetNodeLeaf(selectedNode);
			// The cast needs FilesTable to hold a DataTable or null; any other type throws
			// InvalidCastException.
			DataTable files = (DataTable)nodeLeaf.SqlAdminProperties["FilesTable"];
			string baseName = navigatorController.GetNodeDB(selectedNode);

			FormRestoreDataBase restoreForm = new FormRestoreDataBase(files, baseName);

			// Any result other than OK returns before the tree is touched.
			if (restoreForm.ShowDialog() != DialogResult.OK)
				return null;

			if(nodeLeaf.SqlAdminNodeType==SqlAdminNodeType.DataBase)
				navigatorController.RefreshParentNode(selectedNode, restoreForm.NewDbName);
			else
				navigatorController.RefreshNode(selectedNode,restoreForm.NewDbName);

			//Пересоздание пользователей бд
			if (restoreForm.RestoreUsers)
			{
				RestoreUsers restoreUsers = new RestoreUsers();

				var list = new ArrayList();
				list.Add(null);// параметр нужен для соотвествия вызова для методов Node и Menu
				list.Add(restoreForm.NewDbName);

				restoreUsers.Execute(list);
			}

			return null;
		}
	}
}
