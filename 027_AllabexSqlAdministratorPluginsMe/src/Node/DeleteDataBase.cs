/*
 * Drops the database of the selected navigator node after two confirmations and a check that
 * nobody is connected. The connection count comes as a string from DBServerOperationsController. A
 * positive count blocks the deletion and opens a window listing the database's processes. After a
 * successful delete, the parent node is refreshed with the deleted node's neighbour given for
 * selection, and a success message is shown.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин удаления базы данных
	/// </summary>
	[PluginArguments("NAVIGATOR")]
    class DeleteDataBase : Plugin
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

			string baseName = navigatorController.GetNodeDB(selectedNode);

			string message =
				string.Format("Вы действительно хотите удалить базу '{0}'?", baseName);

			ChooseBoxDialogResult chooseBoxResult =
				ChooseBox.Show(message, "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Question);

			if (chooseBoxResult != ChooseBoxDialogResult.Ok)
				return null;

			//запрос на подтверждение удаления
			chooseBoxResult =
				ChooseBox.Show("Вы уверены?", "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Exclamation);

			// Declining this second prompt returns false, whereas declining the first returns
			// null.
			if (chooseBoxResult != ChooseBoxDialogResult.Ok)
				return false;

			// проверка, может ли база быть удалена (если количество подключений к БД) == 0)
			string connectionNumber = DBServerOperationsController.GetConnectionNumber(baseName);

			// A null or empty count also ends the run with false and no message.
			if (String.IsNullOrEmpty(connectionNumber))
				return false;

			// int.Parse throws FormatException if the count string is not a whole number.
			int connectionNumberInt = int.Parse(connectionNumber);

			// For example, a count of 2 shows the error and the process list. Only 0 or a negative
			// value reaches the delete.
			if (connectionNumberInt > 0)
			{
				ChooseBox.Show("База данных используется пользователями! Удаление не возможно!", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
				var form = new FormDataBaseProcessesInfo(baseName);
				form.ShowDialog();
				return null;
			}
			
			// When the delete reports false, the refresh and the message are skipped and null is
			// returned with no message.
			bool success = DBServerOperationsController.DeleteDataBase(baseName);
            
            if (success)
			{
				//узел для выбора после удаления
				object nodeForSelect = navigatorController.GetSelectedNode();

				// The neighbour's name is computed from the still-selected node and passed as the
				// name to select once the parent has been reloaded.
				navigatorController.RefreshParentNode(nodeForSelect, navigatorController.GetNeighbourNodeName(nodeForSelect));
				
				string info = string.Format("База данных '{0}' успешно удалена!", baseName);

				ChooseBox.Show(info, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
			}

			return null;
		}
	}
}
