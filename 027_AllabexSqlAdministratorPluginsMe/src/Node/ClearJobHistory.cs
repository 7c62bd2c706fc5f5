/*
 * Navigator command that clears the run history of a selected job in the background. InternalExec
 * reads the job id and name from the row and confirms with the user. It then starts a background
 * operation that calls DBServerOperationsController.ClearJobHistory, and completion and failure
 * callbacks report the outcome. The node, name and controller are kept in fields because the
 * callbacks run after InternalExec has returned and need them to word messages and refresh the
 * node.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;
using Allabex.Core.Logging;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ClearJobHistory : Plugin
    {
        /// <summary>
        /// Handler for the clear operation; replaced on each execution.
        /// </summary>
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Node selected when the command started; the success callback refreshes this node even if
        /// the selection has since moved.
        /// </summary>
        private object m_node;
        private string m_name;
        private SqlAdminNavigatorController m_navigatorController;

        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            if (argumentsList.Count != 2)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable jobRow = (Hashtable)argumentsList[1];


            // Captured before the prompt, so the callbacks refresh the node the command was run
            // on.
            m_node = m_navigatorController.GetSelectedNode();

            // Both job_id and job_name must be in the row; a missing one makes ToString throw
            // before any prompt.
            string id = jobRow["job_id"].ToString();
            m_name = jobRow["job_name"].ToString();

            var result = ChooseBox.Show(string.Format("Вы действительно хотите удалить историю выполнения задачи '{0}' ?", m_name),
                "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);
            if (result != ChooseBoxDialogResult.Yes)
            {
                return null;
            }

            // The handler runs DeletingReportServer with the job id as its only argument and
            // routes success and failure to the two callbacks below.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.WinControlBGHandler,
                                                   this,
                                                   104,
                                                   new BackgroundHelper(DeletingReportServer, id),
                                                   DeletingingReportServerCompleted,
                                                   DeletingingReportServerFailed);

            // A null handler means no operation was started; the command ends without a message.
            if (m_bgHandler == null)
            {
                return null;
            }

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет очистка истории задачи...");

            return null;
        }

        /// <summary>
        /// Body of the background operation: it only calls the controller. A failed InfoResult is
        /// not returned; it is turned into a UserMessageException carrying its message.
        /// </summary>
        private static bool DeletingReportServer(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            string id = (string)arguments[0];

            InfoResult _result = DBServerOperationsController.ClearJobHistory(id);
            if (!_result.Success)
            {
                throw new UserMessageException(_result.InfoMessage);
            }
            result = _result;

            return true;
        }

        /// <summary>
        /// Reports success using the stored job name, then refreshes the stored node.
        /// </summary>
        private void DeletingingReportServerCompleted(object sender, CompleteState completestate)
        {
            ChooseBox.Show(string.Format("Очистка истории задачи '{0}' успешна завершена", m_name), "Внимание",
                ChooseBoxButtons.OK, ChooseIcons.Information);
            m_navigatorController.RefreshNode(m_node);
        }

        /// <summary>
        /// Logs the full exception and shows its message with the job name; the node is not
        /// refreshed on failure.
        /// </summary>
        private void DeletingingReportServerFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка очистки истории задачи. ", exception);
            ChooseBox.Show(string.Format("Ошибка очистки истории задачи '{0}'. \r\n{1}", m_name, exception.Message),
                            "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
        }
    }

}
