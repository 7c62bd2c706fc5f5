/*
 * Wraps message-queue exchange as tasks. SendMessageQuery puts a report through MQModel inside a
 * blocking background operation, while ReadMessageQuery reads one message directly on the calling
 * thread. Both turn the report's ErrorCode into a TaskState, with zero meaning success. The result
 * text is "ok#" or "error#" followed by the message id, the data or the protocol.
 */
using System.Collections.Generic;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainObjects.MetaData.MQ;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class MQTasks
    {
        /// <summary>
        ///     Посылка сообщения
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения</param>
        /// <param name="report">Посылаемое сообщение</param>
        /// <returns>Результат обработки</returns>
        [Task("Svod.SendMessageQuery")]
        public static TaskState SendMessageQuery(MQConnectionSettings connectionSettings, MQReport report)
        {
            // Captured by the command and callbacks below, which fill it in; it is returned
            // whether or not the operation ran.
            var taskState = new TaskState();
            var bg = BghBuilder
                .FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The out value is unused, because the outcome travels through taskState
                    // instead.
                    result = null;

                    var model = SimpleModelProvider.ResolveModel<MQModel>();
                    // The outcome is read from fields of this same report after MQPut returns.
                    model.MQPut(connectionSettings, report);

                    if (report.ErrorCode == 0)
                    {
                        taskState.ResultType = TaskResultType.Success;
                        // For example, ErrorCode 0 with MessageId 42 gives the ResultText "ok#42".
                        taskState.ResultText = string.Format("ok#{0}", report.MessageId);
                    }
                    else
                    {
                        taskState.ResultType = TaskResultType.Error;
                        taskState.ResultText = string.Format("error#{0}", report.Protocol);
                    }

                    // Returns true even when ErrorCode is nonzero, so a queue error is carried in
                    // taskState rather than as a failure of the command.
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.Blocker)
                .OnCompleted(
                    (s2, e2) =>
                    {
                        // Only cancellation is handled here; on other completion states the values
                        // set by the command stay.
                        if (e2 == CompleteState.Cancel)
                        {
                            taskState.ResultType = TaskResultType.Canceled;
                        }
                    })
                .OnFailed(
                    (s3, e3) =>
                    {
                        // An exception from the command, for example one thrown in MQPut, marks
                        // the state Error and sets its text to the exception message.
                        taskState.ResultType = TaskResultType.Error;
                        taskState.ResultText = e3.Message;
                    })
                .Build(
                    new ViewContext
                    {
                        BGHandlerType = BGHandlerTypes.Blocker
                    });

            // When the handler is not ready, nothing runs and the caller gets a TaskState with no
            // result set.
            if (bg.IsReady)
            {
                bg.ExecuteOperation("Отправка данных ...");
            }

            return taskState;
        }

        /// <summary>
        ///     Чтение сообщения из потока
        /// </summary>
        /// <param name="connectionSettings">Параметры подключения</param>
        /// <returns>Результат обработки</returns>
        [Task("Svod.ReadMessageQuery")]
        public static TaskState ReadMessageQuery(MQConnectionSettings connectionSettings)
        {
            var taskState = new TaskState();

            var model = SimpleModelProvider.ResolveModel<MQModel>();
            // The settings must be assigned before ReadMessage, which takes no arguments.
            model.MQConnectSettings = connectionSettings;
            var report = model.ReadMessage();
            if (report.ErrorCode == 0)
            {
                taskState.ResultType = TaskResultType.Success;
                // The cast throws InvalidCastException if Attributes is not a Dictionary<string,
                // object>.
                taskState.Arguments = (Dictionary<string, object>)report.Attributes;
                // On success the message body follows the "ok#" prefix, so Data "abc" gives
                // "ok#abc".
                taskState.ResultText = string.Format("ok#{0}", report.Data);
            }
            else
            {
                taskState.ResultType = TaskResultType.Error;
                taskState.ResultText = string.Format("error#{0}", report.Protocol);
                // Besides being returned, the error is logged at Info level with the protocol
                // text.
                Loggers.Main.InfoFormat("MQGet error: {0}", report.Protocol);
            }

            return taskState;
        }
    }
}
