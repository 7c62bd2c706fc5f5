using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Класс реализует добавление профиля пользователя в базовый.
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ProfileAddToBase : Plugin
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
        /// Метод реализует поведение плагина. Добавление профиля пользователя в базовый.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var control = (SqlAdminNavigatorController)argumentsList[0];
            // The second argument is the user's properties table; it must hold "NAME" as text and
            // "UID" as a boxed int, or the cast on UID throws.
            var user = (Hashtable)argumentsList[1];
            object node = control.GetSelectedNode();
            string userName = user["NAME"].ToString();
            string nodeDB = control.GetNodeDB(node);

            // Adding to the base profile is allowed only when the user has a roaming profile.
            // Otherwise the method returns false without calling ProfileAddToBase.
            if (!DBServerOperationsController.ProfileCheckMove(nodeDB, userName))
            {
                ChooseBox.Show("У пользователя отсутствует перемещаемый профиль.", "Ошибка", 
                    ChooseBoxButtons.Ok, ChooseIcons.Error);
                return false;
            }
            // Exceptions from this call are not caught here and propagate to the plugin caller.
            DBServerOperationsController.ProfileAddToBase(nodeDB, (int)user["UID"]);
            ChooseBox.Show("Профиль пользователя добавлен в базовый", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            return null;
        }
       
    }
}
