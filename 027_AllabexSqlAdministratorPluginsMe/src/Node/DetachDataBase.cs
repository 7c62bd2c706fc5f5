/*
 * Detaches the selected node's database after two confirmations. If the server reports open
 * connections it refuses and lists them in a processes dialog instead. On success the parent node
 * is refreshed with the neighbour node's name before the success message appears.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class DetachDataBase : Plugin
    {
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}

        protected override object InternalExec(ArrayList argumentsList)
        {
            var navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            var selectedNode = navigatorController.GetSelectedNode();
            var dbName = navigatorController.GetNodeDB(selectedNode);


            var warningMsg = string.Format("Вы действительно хотите отсоединить базу '{0}'?", dbName);
            var result = ChooseBox.Show(warningMsg, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);
            if (result != ChooseBoxDialogResult.Yes)
                return null;
            
            // A second confirmation guards the detach, and declining here returns false rather
            // than null.
            result = ChooseBox.Show("Вы уверены?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Info);
            if (result != ChooseBoxDialogResult.Yes)
                return false;
            
            // A null connection count stops the command silently. Otherwise the value must parse
            // as an integer: for example, "3" gives 3 and blocks the detach, while "0" lets it
            // proceed.
            var conn = DBServerOperationsController.GetConnectionNumber(dbName);

            if (conn == null)
                return false;

            var connNumber = int.Parse(conn);
            if (connNumber > 0)
            {
                ChooseBox.Show("База данных используется пользователями! Удаление не возможно!", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                var processesInfoDlg = new FormDataBaseProcessesInfo(dbName);
                processesInfoDlg.ShowDialog();
                return null;
            }

            var detachResult = DBServerOperationsController.DetachDataBase(dbName);
            if (detachResult)
            {
                var selNode = navigatorController.GetSelectedNode();
                // The neighbour's name is read before the parent is refreshed, while the detached
                // node is still present to find it from.
                navigatorController.RefreshParentNode(selNode, navigatorController.GetNeighbourNodeName(selNode));
                var msg = string.Format("База данных '{0}' успешно отсоединена!", dbName);
                ChooseBox.Show(msg, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
            }
            return null;
        }
    }
}
