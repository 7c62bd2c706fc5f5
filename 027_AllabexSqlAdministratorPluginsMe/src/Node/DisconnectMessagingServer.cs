/*
 * Menu plugin that disconnects messaging servers of a database in the background while a wait
 * indicator is shown. InternalExec stores the controller and the selected node in fields, builds a
 * background handler through MTManager with a worker and two callbacks, and starts it. The static
 * worker calls DBServerOperationsController with the database name and the DBNAME value. On
 * completion the stored node is refreshed; on failure the error is logged and shown to the user.
 */
using System;
using System.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class DisconnectMessagingServer : Plugin
    {
        /// <summary>
        /// The node and controller live in fields because the completion callback runs after
        /// InternalExec has returned and needs both for the refresh.
        /// </summary>
        private object m_node;
        private SqlAdminNavigatorController m_navigatorController;
        private IBackgroundHandler m_bgHandler;

        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable properties = (Hashtable)argumentsList[1];

            m_node = m_navigatorController.GetSelectedNode();
            string dbName = m_navigatorController.GetNodeDB(m_node);
            // Despite the variable name, this is the DBNAME entry of the property table; a missing
            // entry makes ToString throw before the background work starts.
            string userName = properties["DBNAME"].ToString();

            // The argument order here, database name first and then the DBNAME value, is the order
            // the worker reads through indexes 0 and 1.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Wait, this, 103,
                new BackgroundHelper(DisconnectingMessagingServer, dbName, userName),
                DisconnectingMessagingServerCompleted,
                DisconnectingMessagingServerFailed);

            // The text is what the wait indicator displays; InternalExec returns null right after
            // starting the operation.
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, отключение сервера сообщений...");

            return null;
        }

        /// <summary>
        /// Static, so it touches no instance state; it stores the controller's return value in
        /// result and returns true in every case.
        /// </summary>
        private static bool DisconnectingMessagingServer(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            result = DBServerOperationsController.DisconnectMessagingServers((string)arguments[0], (string)arguments[1]);
            return true;
        }

        /// <summary>
        /// Refreshes the node that was selected when the command started, even if the selection has
        /// changed since.
        /// </summary>
        private void DisconnectingMessagingServerCompleted(object sender, CompleteState completestate)
        {
            m_navigatorController.RefreshNode(m_node);
        }

        /// <summary>
        /// Writes the exception to the main logger and then shows its message to the user in a
        /// message box.
        /// </summary>
        private static void DisconnectingMessagingServerFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка отключения сервера сообщений. ", exception);
            ChooseBox.Show(string.Format("Ошибка отключения сервера сообщений. \r\n{0}", exception.Message),
                            "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Information);
        }
    }
}
