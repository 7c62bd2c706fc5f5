/*
 * Plugin that truncates the selected node's database after one confirmation and reports success or
 * failure by name. An exception from the controller call and a false return both lead to the same
 * error message. Only the exception is written to the log.
 */
using Allabex.Core.Logging;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class TruncationDataBase : Plugin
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
        /// Метод реализует поведение плагина. Усечения базы данных.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            // The prompt comes before the controller is even cast, and the second button is the
            // default.
            var res = ChooseBox.Show("Вы уверены, что хотите запустить усечение БД?", "Внимание",
                                     ChooseBoxButtons.YesNo, ChooseIcons.Info, ChooseBoxDefaultButton.Button2);
            // Declining returns null without reading the selected node.
            if (res != ChooseBoxDialogResult.Yes)
                return null;

            var controller = (SqlAdminNavigatorController)argumentsList[0];
            object node = controller.GetSelectedNode();
            string database = controller.GetNodeDB(node);
            bool success;
            // An exception is logged and turned into success = false, so the message below covers
            // both kinds of failure.
            try
            {
                success = DBServerOperationsController.TruncationDataBase(database);
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка усечения базы. ", ex);
                success = false;
            }
            if (success)
            {
                // The success and error messages both include the database name taken from the
                // selected node.
                var str = String.Format("База данных '{0}' успешно усечена!", database);
                ChooseBox.Show(str, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }
            else
            {
                var str = String.Format("Ошибка усечения базы данных '{0}'.", database);
                ChooseBox.Show(str, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);

            }
            // Null is returned on every path.
            return null;
        }
    }
}
