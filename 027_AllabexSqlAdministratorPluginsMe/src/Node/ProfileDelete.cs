using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using System;
using System.Collections;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Класс реализует удаление профиля пользователя.
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    internal class ProfileDelete : Plugin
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
            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        

        /// <summary>
        /// Метод реализует поведение плагина. Отвязка профиля пользователя от базы данных.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            // The second argument must be a properties table with "NAME"; the profile is removed
            // by name, not by UID.
            var user = (Hashtable)argumentsList[1];
            object node = controller.GetSelectedNode();
            string userName = user["NAME"].ToString();
            string database = controller.GetNodeDB(node);

            // The check runs first, so ProfileDelete is only called for a user with a roaming
            // profile; otherwise false is returned.
            if (!DBServerOperationsController.ProfileCheckMove(database, userName))
            {
                ChooseBox.Show("У пользователя отсутствует перемещаемый профиль", "Ошибка",
                    ChooseBoxButtons.Ok, ChooseIcons.Info);
                return false;
            }
            // Exceptions from this call are not caught here and propagate to the plugin caller.
            DBServerOperationsController.ProfileDelete(database, userName);
            ChooseBox.Show("Профиль пользователя удалён", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            return null;
        }
 
    }
}
