/*
 * Plugin that runs a job in the background, using the job_id from the passed properties row.
 * InternalExec saves the controller and the selected node in fields and starts the handler. The
 * work method turns an unsuccessful result into a UserMessageException carrying the result's
 * message. The completion callback shows the InfoMessage of the handler's Result and refreshes the
 * saved node, and the failure callback logs and shows the exception message.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.Logging;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using System;
using System.Collections;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class RunJob : Plugin
    {
        /// <summary>
        /// These fields are set in InternalExec and read later by the completion callback.
        /// </summary>
        private IBackgroundHandler m_bgHandler;
        private SqlAdminNavigatorController m_navigatorController;
        private object m_node;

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
            m_navigatorController = (SqlAdminNavigatorController) argumentsList[0];
            var propsNode = (Hashtable) argumentsList[1];
            m_node = m_navigatorController.GetSelectedNode();


            // The job_id value is converted to a string before the handler is built, so a missing
            // key throws here and no handler is created.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StandartBackgroundHandler, this, (int) BgNotifyIcon.Job,
                                                 new BackgroundHelper(RuningJob,
                                                            new object[] {propsNode["job_id"].ToString()}),
                                                 RuningJobCompleted, RuningJobFailed);


            // If no handler is returned, the plugin ends with null and no job starts.
            if (m_bgHandler == null)
                return null;
            
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет выполнение задачи...");

            return null;
        }


        /// <summary>
        /// Static; it reads the job id from the first argument. When Success is false, the method
        /// throws instead of returning, so result is set only for a successful run.
        /// </summary>
        private static bool RuningJob(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            var jobid = (string) arguments[0];
            InfoResult res = DBServerOperationsController.RunJob(jobid);
            if (!res.Success)
                throw new UserMessageException(res.InfoMessage);
            result = res;
            return true;
        }

        private void RuningJobCompleted(object sender, CompleteState completestate)
        {
            // The completion callback casts the handler's Result to InfoResult and shows its
            // message before the refresh.
            ChooseBox.Show(((InfoResult) m_bgHandler.Result).InfoMessage, "Запуск задачи", 
                ChooseBoxButtons.Ok, ChooseIcons.Info);
            m_navigatorController.RefreshNode(m_node);
        }

        /// <summary>
        /// Static; the log receives the full exception, and the message box shows only its Message
        /// text.
        /// </summary>
        private static void RuningJobFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка выполнения задачи. ", exception);

            ChooseBox.Show(String.Format("Ошибка запуска задачи. {0}"
                                         , exception.Message), "Ошибка", ChooseBoxButtons.Ok,
                            ChooseIcons.Error);
        }
    }
}
