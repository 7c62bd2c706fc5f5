/*
 * Plugin that deletes the primary document store of the selected node's database on a background
 * handler. InternalExec saves the controller, node and database name in fields, starts the
 * operation and returns at once. The work method calls DeletePrimaryStore with the database name
 * passed in its argument array. The completion callback uses the saved fields to refresh the
 * node's parent, and the failure callback logs the exception and shows it. The deletion starts
 * without a confirmation prompt.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using Allabex.Core.Logging;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    public class DeletePrimaryStore : Plugin
    {
        /// <summary>
        /// These fields are set in InternalExec and read later by the completion callback, so
        /// another run of the same instance overwrites them.
        /// </summary>
        private object m_node;
        private string m_databaseName;
        private SqlAdminNavigatorController m_navigatorController;
        private IBackgroundHandler m_bgHandler;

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
        /// Метод реализует поведение плагина. Удаление первичного хранилища.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns>Всегда null.</returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            m_node = m_navigatorController.GetSelectedNode();
            m_databaseName = m_navigatorController.GetNodeDB(m_node);

            // The handler is built from the handler type, this plugin as owner, an icon value, the
            // work method with its argument array, and the completion and failure callbacks.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StandartBackgroundHandler, this, (int) BgNotifyIcon.BgOperations,
                                                 new BackgroundHelper(DeletingPimaryStore, new object[] { m_databaseName }),
                                                 DeletingPimaryStoreCompleted, DeletingPimaryStoreFailed);

            // The operation is started here, and InternalExec returns without waiting for it to
            // finish.
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, удаление хранилища первичных документов...");

            return null;
        }

        /// <summary>
        /// Static, so it works only from its arguments: the first item is the database name. The
        /// value from DeletePrimaryStore is stored in result and not inspected, and the method
        /// returns true.
        /// </summary>
        private static bool DeletingPimaryStore(IBackgroundHandler bghandler,
                                                  out object result, object[] arguments)
        {
            result = DBServerOperationsController.DeletePrimaryStore((string)arguments[0]);
            return true;
        }

        /// <summary>
        /// The parent of the saved node is refreshed, using the database name saved before the
        /// operation started.
        /// </summary>
        private void DeletingPimaryStoreCompleted(object sender, CompleteState completestate)
        {
            m_navigatorController.RefreshParentNode(m_navigatorController.GetParentNode(m_node), m_databaseName);
        }

        /// <summary>
        /// Static, so it uses only the exception: the message is logged with the exception and then
        /// shown with its Message text.
        /// </summary>
        private static void DeletingPimaryStoreFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка удаления хранилища первичных документов. ", exception);
            ChooseBox.Show(String.Format("Ошибка удаления хранилища первичных документов. \r\n{0}",
                                         exception.Message), "Ошибка", ChooseBoxButtons.Ok,
                            ChooseIcons.Error);
        }
    }
}
