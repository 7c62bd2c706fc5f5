/*
 * Removes a report server from the current database after confirmation, running the removal on a
 * background handler. InternalExec stores the controller, selected node and server name in fields
 * because the completion and failure callbacks run later and need them. The worker turns an
 * unsuccessful InfoResult into a UserMessageException, so a failed removal reaches the failure
 * callback rather than the completion one.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.Logging;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class DeleteReportServer : Plugin
    {
	    /// <summary>
	    /// Kept in a field so the handler outlives InternalExec. It stays null if the user does not
	    /// answer Yes or if GetBGHandler returns null.
	    /// </summary>
	    IBackgroundHandler m_bgHandler;
        string m_name;
        object m_node;
        SqlAdminNavigatorController m_navigatorController;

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
            Hashtable hash = (Hashtable)argumentsList[1];
            m_node = m_navigatorController.GetSelectedNode();

            string dbName = m_navigatorController.GetNodeDB(m_node);
            // The property table must contain LINK and NAME. A missing key makes ToString throw
            // before any prompt appears.
            string serverLink = hash["LINK"].ToString();
            m_name = hash["NAME"].ToString();

            if (ChooseBox.Show(string.Format(" Вы действительно хотите удалить сервер отчетов {0} из текущей базы комплекса?", m_name), "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) != ChooseBoxDialogResult.Yes)
                return null;

            // The helper receives the database name, the link and the server name. If GetBGHandler
            // returns null, nothing runs and no message is shown.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.CircleBackgroundHandler, this, 110, new BackgroundHelper(DeletingReportServer, dbName, serverLink, m_name), DeletingingReportServerCompleted, DeletingingReportServerFailed);              
            if (m_bgHandler != null)
            {
                m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет удаление сервера отчетов...");
            }
            return null;
        }


        /// <summary>
        /// Runs on the background handler and reads its first two arguments as strings. It returns
        /// true, with the InfoResult as its result, only when the removal succeeds.
        /// </summary>
        private static bool DeletingReportServer(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            string name = (string)arguments[0];
            string link = (string)arguments[1];
            InfoResult infoResult = DBServerOperationsController.DeleteReportServer(name, link);
            if (!infoResult.Success)
                throw new UserMessageException(infoResult.InfoMessage);
            result = infoResult;
            return true;
        }

        private void DeletingingReportServerCompleted(object sender, CompleteState completestate)
        {
            ChooseBox.Show(string.Format("Удаление сервера отчетов {0} успешно завершено", m_name), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
            // Refreshes the node captured in InternalExec, not whatever node is selected now.
            m_navigatorController.RefreshNode(m_node);
        }

	    private void DeletingingReportServerFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка удаления сервера отчетов. ", exception);
            ChooseBox.Show(string.Format("Ошибка удаления сервера отчетов {0}. \r\n{1}", m_name, exception.Message), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
        }
    }
}
