/*
 * Navigator command that deletes the base profile of the selected node's database. It first checks
 * that the profile exists, then asks for confirmation twice, with No as the default each time.
 * After the delete it checks again, so the final message comes from the database state rather than
 * from the delete call. Errors from the delete are logged and shown; errors from the existence
 * checks are not caught here.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.Logging;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class ProfileDeleteBase : Plugin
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
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            var selectedDir = navigatorController.GetNodeDB(navigatorController.GetSelectedNode());
            //узнаём есть ли базовый профиль
            if (!DBServerOperationsController.GetProfileCheckBase(selectedDir))
            {
                // With no base profile there is nothing to delete, so the command stops before any
                // prompt.
                ChooseBox.Show("Базовый профиль не найден!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return null;
            }

            // The default button is the second one, No, so pressing Enter cancels; this prompt and
            // the next must both be answered Yes.
            var result = ChooseBox.Show("Вы действительно хотите удалить базовый профиль?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning, ChooseBoxDefaultButton.Second);
            if (result != ChooseBoxDialogResult.Yes)
            {
                return false;
            }

            result = ChooseBox.Show("Вы уверены?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Information, ChooseBoxDefaultButton.Second);
            if (result != ChooseBoxDialogResult.Yes)
            {
                return false;
            }


            // Only the delete itself is guarded: a failure is logged with its exception, shown
            // with its message, and ends the command before the recheck.
            try
            {
                DBServerOperationsController.ProfileDeleteBase(selectedDir);
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка удаления базового профиля. ", ex);
                ChooseBox.Show(string.Format("Ошибка удаления базового профиля. \r\n{0}", ex.Message),
                               "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return null;
            }

            // Rechecks existence, so a delete that raised no error but left the profile in place
            // is still reported as a failure.
            if (DBServerOperationsController.GetProfileCheckBase(selectedDir))
            {
                ChooseBox.Show("Базовый профиль не удален!", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
            }
            else
            {
                ChooseBox.Show("Базовый профиль успешно удален!", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
            }

            return null;
        }


    }

}
