/*
 * Plugin that deletes every profile in the selected node's database after two separate
 * confirmations. If the controller call throws, the exception is logged and shown. If the call
 * returns false, a generic error is shown; if it returns true, success is reported.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using System;
using System.Collections;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Класс реализует удаление всех профилей в базе.
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class ProfileDeleteAll : Plugin
    {
        /// <summary>
        /// Проверка количества и типов аргументов вызова.
        /// </summary>
        /// <param name="argumentsList">Аргументы внойка действия.</param>
        /// <exception cref="ArgumentNullException">Исключение порождается,
        /// если аргументы вызова не инициализорованы.</exception>
        /// <exception cref="Exception">Исключение порождается,
        /// если неверное число аргументов вызова.</exception>
        [ExcludeFromCodeCoverage]
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            if (argumentsList.Count != 1)
                throw new Exception("Неверное число аргументов вызова");
        }

        /// <summary>
        /// Метод реализует поведение плагина. Удаление всех профилей в базе.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var control = (SqlAdminNavigatorController)argumentsList[0];
            object node = control.GetSelectedNode();
            string database = control.GetNodeDB(node);
            // Both prompts make their second button the default, and each must be answered Yes to
            // go on.
            ChooseBoxDialogResult res = ChooseBox.Show("Вы действительно хотите удалить все профили?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Exclamation, ChooseBoxDefaultButton.Button2);
            // Declining either prompt returns false, unlike the other exit paths, which return
            // null.
            if (res != ChooseBoxDialogResult.Yes)
                return false;

            res = ChooseBox.Show("Вы уверены?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Info, ChooseBoxDefaultButton.Button2);
            if (res != ChooseBoxDialogResult.Yes)
                return false;
            bool success;
            // The try covers only the controller call, so the prompts and message boxes outside it
            // are not caught here.
            try
            {
                success = DBServerOperationsController.ProfileDeleteAll(database);
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка удаления профилей. ", ex);
                ChooseBox.Show(string.Format("Ошибка удаления профилей. \r\n{0}", ex.Message), "Ошибка",
                                ChooseBoxButtons.Ok, ChooseIcons.Error);
                // The catch path returns null directly, so the success check below is skipped.
                return null;
            }
            // A false result without an exception shows only a generic message and writes nothing
            // to the log.
            if (success)
            {
                ChooseBox.Show("Профили удалены!", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
            else
            {
                ChooseBox.Show("Ошибка удаления профилей.", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
            // Null is returned whether the deletion succeeded or failed.
            return null;
        }
    }
}
