/*
 * Plugin that blocks one or more database users after asking the user to confirm. It receives the
 * navigator controller and an array of user rows, builds a prompt that names a single user or
 * gives the count, and collects each row's UID. It then calls SetBlockDbUser with true for the
 * database of the selected node and refreshes that node.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "VALUES")]
    public class AuditBlockCurrentUser : Plugin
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
        /// Метод реализует поведение плагина. Блокирование пользователя.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            // The cast passes a null through, so a null array, like an empty one, ends the plugin
            // without a prompt.
            var users = (Hashtable[])argumentsList[1];
            if (users == null || users.Length == 0)
                return null;

            // One row puts its NAME value into the question; for three rows the question contains
            // the number 3.
            string warning = users.Length == 1
                                 ? String.Format("Вы действительно хотите заблокировать пользователя '{0}' ?",
                                                 users[0]["NAME"])
                                 : String.Format("Вы действительно хотите заблокировать {0} пользователей(я) ?",
                                                 users.Length);


            // Any answer other than Yes returns null, and nothing is blocked.
            if (ChooseBox.Show(warning, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) !=
                ChooseBoxDialogResult.Yes)
                return null;

            // Идентификаторы пользователей, необходимых заблокировать.
            var resultColumns = new List<string>();
            // Each row must carry a UID key; a missing key makes ToString throw on the null value.
            foreach (Hashtable user in users)
            {
                resultColumns.Add(user["UID"].ToString());
            }
            
            // The database is taken from the currently selected node, not from the user rows.
            object node = controller.GetSelectedNode();
            string database = controller.GetNodeDB(node);
            
            // Блокируем пользователей.
            controller.SetBlockDbUser(database, resultColumns.ToArray(), true);
            // Обновить список пользователей
            controller.RefreshNode(node);

            // Null is returned on every path.
            return null;
        }
    }
}
