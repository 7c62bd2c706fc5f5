/*
 * Plugin that opens the user restore form for the selected node's database and the NAME taken from
 * the passed properties row. It refreshes the node afterwards only when the form reports that a
 * restore took place.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Plugins;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.Logging;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// The two declared arguments are the navigator controller and a Hashtable of the user's
    /// properties.
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class RestoreUser : Plugin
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

        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            // The properties row must contain NAME; a missing key makes ToString throw on the null
            // value.
            Hashtable user = (Hashtable)argumentsList[1];
            object node = controller.GetSelectedNode();
            string userName = user["NAME"].ToString();
            string database = controller.GetNodeDB(node);
            var formRestoreUsers = new FormRestoreUsers(database, userName);

            // The dialog result is not checked; the form's Restored flag alone decides whether to
            // refresh.
            formRestoreUsers.ShowDialog();
            if (formRestoreUsers.Restored)
            {
                controller.RefreshNode(node);
            }
            // Null is returned whether or not anything was restored.
            return null;
        }
    }
}
