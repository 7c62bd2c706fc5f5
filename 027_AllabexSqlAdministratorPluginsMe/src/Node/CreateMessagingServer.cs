using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;
using System;
using System.Collections;
using System.Windows.Forms;
using Allabex.SqlAdministrator.WinViews;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Класс реализует создание/редактирование сервера сообщений.
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    public class CreateMessagingServer : Plugin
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
        /// Метод реализует поведение плагина. Создание/редактирование сервера сообщений.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns>Всегда null.</returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            object node = controller.GetSelectedNode();
            string database = controller.GetNodeDB(node);

            var formEditMessagingServer = new FormEditMessagingServer(database);
            WinViews.Utils.SetIconFormNode(formEditMessagingServer, node);

            // Cancelling the dialog leaves the tree untouched.
            if (formEditMessagingServer.ShowDialog() != DialogResult.OK)
                return null;
            
            // When the form created a new messaging database, the selected node's parent is passed
            // to RefreshParentNode instead of the node itself, one level further up.
            if (formEditMessagingServer.NewDbCreated)
                node = controller.GetParentNode(node);
            
            // The messaging database name is passed so the refresh can locate the affected entry.
            controller.RefreshParentNode(node, formEditMessagingServer.MessagingDbName);
            return null;
        }
    }
}
