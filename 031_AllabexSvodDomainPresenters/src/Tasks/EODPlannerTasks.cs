/*
 * Runs a scheduled import of report data from a remote service. ImportFromService checks the
 * settings type, builds a DataSource from the connection settings, and starts a background
 * operation that resolves the import model and fetches the data. The completion and failure
 * callbacks write the outcome into the same TaskState instance that the method returns, so that
 * object is the only state shared between the method and its callbacks.
 */
using System;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class EODPlannerTasks
    {
        /// <summary>
        ///     Импорт данных из WCF-сервиса
        /// </summary>
        /// <param name="settings">Параметры с сервиса</param>
        /// <returns>Результат обработки</returns>
        [TaskScheduler("Svod.ImportFromService.Auto", "Импорт макетных отчетов", "Импорт макетных отчетов",
            new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettingsPresentable), true)]
        public static TaskState ImportFromService(ICustomTaskSettings settings)
        {
            // Created before validation so that the wrong-settings path also returns a state, with
            // only ResultType set.
            var taskState = new TaskState();
            var bgSettings = settings as RemoteMessagingSettings;

            // A settings object of any other type, or null, gives null from the cast and ends the
            // task as an error without starting any background work.
            if (bgSettings == null)
            {
                taskState.ResultType = TaskResultType.Error;
                return taskState;
            }

            // The Id comes from SvodConstants.GetFakeLink, and the connection is taken from the
            // settings rather than built here.
            var dataSource = new DataSource
            {
                Id = SvodConstants.GetFakeLink(),
                Connection = bgSettings.ConnectionSettings,
                Name = "dataSource"
            };
            // Writes the decrypted password onto that connection before the background call uses
            // it, since GetData receives nothing but this DataSource.
            dataSource.Connection.Password = bgSettings.DecryptedPassword;

            // GetData runs inside the background operation. Its string result goes to
            // TaskCompleted together with the completion state, and an exception goes to
            // TaskFailed.
            BghBuilder.FromFunc(
                    () => GetData(dataSource))
                .OnCompleted(
                    (cs, res) => TaskCompleted(cs, res, taskState))
                .OnFailed(
                    (Exception ex) => TaskFailed(ex, taskState))
                .Build()
                .ExecuteOperation();
            return taskState;
        }

        private static string GetData(DataSource dataSource)
        {
            var savedFormImportFromServiceModel =
                SimpleModelProvider.ResolveModel<SavedFormImportFromServiceModel>(dataSource);

            // Only the data source is supplied; the other four arguments are passed as null.
            var result = savedFormImportFromServiceModel.GetData(null, null, null, null, dataSource);
            return result;
        }

        /// <summary>
        ///     Завершение обработки ImportFromService
        /// </summary>
        /// <param name="completeState">Статус</param>
        /// <param name="result">Результат обработки в текстовом виде</param>
        /// <param name="taskState">Результат обработки</param>
        private static void TaskCompleted(CompleteState completeState, string result, TaskState taskState)
        {
            // A null or empty result keeps whatever ResultText the state already holds.
            if (!string.IsNullOrEmpty(result))
            {
                taskState.ResultText = result;
            }

            // Any state other than Success, such as a cancellation, is reported as Error.
            if (completeState == CompleteState.Success)
            {
                taskState.ResultType = TaskResultType.Success;
            }
            else
            {
                taskState.ResultType = TaskResultType.Error;
            }
        }

        /// <summary>
        ///     Ошибка при обработке ImportFromService
        /// </summary>
        /// <param name="error">Ошибка</param>
        /// <param name="taskState">Результат обработки</param>
        private static void TaskFailed(Exception error, TaskState taskState)
        {
            taskState.ResultText = error.Message;
            taskState.ResultType = TaskResultType.Error;
        }
    }
}
