/*
 * Asks for confirmation and then opens the repair dialog for the selected node's database. The
 * navigator controller, the only argument, is read only after the user agrees, so cancelling
 * touches neither the controller nor the node. The form is shown modally and is not disposed here,
 * and null is returned either way.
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
	/// Плагин запуска ремонта базы данных
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class RepairDataBase : Plugin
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
			ChooseBoxDialogResult result =
			ChooseBox.Show("Вы уверены, что хотите запустить Ремонт БД?", "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Info, ChooseBoxDefaultButton.Button1);

			// Any result other than Ok, including closing the box, ends the run with null.
			if (result != ChooseBoxDialogResult.Ok)
				return null;

			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
			object selectedNode = navigatorController.GetSelectedNode();
			string baseName = navigatorController.GetNodeDB(selectedNode);

			var repairForm = new FormRepairDataBase(baseName);
			repairForm.ShowDialog();

			return null;
		}
	}
}
