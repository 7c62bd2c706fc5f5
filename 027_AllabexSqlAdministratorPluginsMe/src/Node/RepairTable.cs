/*
 * Navigator command that runs table repair on the selected node's database. After a confirmation
 * prompt it reads the connection count. If anyone is connected, it refuses and shows the
 * processes. Otherwise it switches the database to single-user mode, opens the repair form
 * modally, and switches single-user mode off again once the form closes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Views;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class RepairTable : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            if (argumentsList.Count != 1)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            // No is the default button, so repair starts only on an explicit Yes.
            var result = ChooseBox.Show("Вы уверены, что хотите запустить Ремонт таблиц?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Exclamation, ChooseBoxDefaultButton.Second);
            if (result != ChooseBoxDialogResult.Yes)
            {
                return null;
            }

            var navigator = (SqlAdminNavigatorController)argumentsList[0];
            var selectedNode = navigator.GetSelectedNode();
            var selectedDB = navigator.GetNodeDB(selectedNode);

            string connectionsNumber = DBServerOperationsController.GetConnectionNumber(selectedDB);
            // A null count means the connection info could not be read; the command stops before
            // any mode change.
            if (connectionsNumber == null)
            {
                ChooseBox.Show("Невозможно получить информацию о подключении к БД", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return null;
            }

            // The count comes back as text: "0" lets the run continue, "2" stops it, and
            // non-numeric text throws from int.Parse.
            int num = int.Parse(connectionsNumber);
            if (num > 0)
            {
                ChooseBox.Show("База данных используется пользователями!", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                // Shows the connected processes in a modal form so the user can see what blocks
                // the repair; the database is not changed.
                var userForm = new FormDataBaseProcessesInfo(selectedDB);
                userForm.ShowDialog();
                return null;
            }

            if (!DBServerOperationsController.ChangeDbSingleUserMode(selectedDB, true))
            {
                ChooseBox.Show("Невозможно получить монопольный доступ к БД", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
            }

            var repairTableForm = new FormRepairTable(selectedDB);
            repairTableForm.ShowDialog();

            // Runs after the modal repair form closes and switches single-user mode off for the
            // database.
            if (!DBServerOperationsController.ChangeDbSingleUserMode(selectedDB, false))
            {
                ChooseBox.Show("Невозможно востановить первоначальный доступ к БД", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
            }
            return null;
        }
    }

}
