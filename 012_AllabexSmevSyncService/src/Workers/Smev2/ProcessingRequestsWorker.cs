/*
 * Each run reads unprocessed SMEV 2 requests from the dbo.UnprocessedAdapterComeList procedure and
 * keeps only those whose status maps to Send or InProcessing. The requests are grouped by type.
 * Within each type, status or result is polled first for the in-processing requests, and then the
 * pending ones are sent. MSU_EXTRACT_SUBJECT requests go through MsuEGRPTasks; every other type
 * goes through the Smev2 adapter resolved by its type. Exceptions are caught per request and per
 * type and then logged, so one failure does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Multithreading;
using Allabex.SMU.DomainControllers;
using Allabex.SMU.DomainControllers.Smev;
using Allabex.SMU.DomainControllers.Smev.Smev2;
using Allabex.SMU.DomainControllers.Tasks.Smev;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.Utils.Extensions;

namespace Allabex.Smev.Sync.Service.Workers.Smev2
{
    public class ProcessingRequestsWorker : DbWorker<DbWorkerContext>
    {
        private const string MsuExtractSubjectCode = "MSU_EXTRACT_SUBJECT";

        protected override string Name => "Обработка заявок СМЭВ 2";

        public ProcessingRequestsWorker(DbWorkerContext context) : base(context)
        {
        }

        /// <summary>
        /// For example, LogStorePath "C:\Logs" with connection name "Msu" gives
        /// C:\Logs\Msu\Smev2\ProcessingRequests.
        /// </summary>
        protected override string GetLogStorePath()
        {
            return Path.Combine(Context.LogStorePath, Context.DbConnectionStringName, "Smev2", "ProcessingRequests");
        }

        /// <summary>
        /// Sets EmptyLog when there is nothing to do. Both paths return false.
        /// </summary>
        protected override bool InternalWork()
        {
            List<Request> unprocessedRequestList = GetUnprocessedRequestList();
            if (unprocessedRequestList.Count == 0)
            {
                Logger.Info("Нет заявок СМЭВ 2 для обработки.");
                EmptyLog = true;
                return false;
            }
            LogCount(unprocessedRequestList);
            // GroupBy keeps the types in the order in which each first appears, so types are
            // processed in database row order.
            unprocessedRequestList.GroupBy(request => request.Type, request => request)
                .ForEach(grouping => Processing(grouping.Key, grouping.ToList()));
            return false;
        }

        private void LogCount(List<Request> requests)
        {
            var count1 = requests.Count(request => request.Status == RequestStatus.InProcessing);
            var count2 = requests.Count(request => request.Status == RequestStatus.Send);
            Logger.Info($"Количество заявок для получения статуса или результата: {count1}.");
            Logger.Info($"Количество заявок для отправки: {count2}.");
        }

        /// <summary>
        /// Each request has exactly one of the two statuses, so it goes through exactly one of the
        /// two calls.
        /// </summary>
        private void Processing(string comeType, List<Request> requests)
        {
            var result = requests.Where(request => request.Status == RequestStatus.InProcessing).ToList();
            GetStatusOrResult(comeType, result);
            result = requests.Where(request => request.Status == RequestStatus.Send).ToList();
            SendRequests(comeType, result);
        }

        /// <summary>
        /// Returns an empty list for a null or empty result. Rows with any other status are
        /// skipped. One DataSource is fetched and shared by every Request built here.
        /// </summary>
        private List<Request> GetUnprocessedRequestList()
        {
            DataSet dataSet = UnprocessedAdapterComeList();
            List<Request> result = new List<Request>();
            if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
                return result;
            DataSource dataSource = GetDataSource();
            foreach (DataRow row in dataSet.Tables[0].Rows.Cast<DataRow>())
            {
                var link = row["link"].To<int>();
                var type = row["type"].ToString();
                var status = row["status"].ToString();
                RequestStatus statusCode;
                switch (status)
                {
                    case "Отправка":
                        statusCode = RequestStatus.Send;
                        break;
                    case "В обработке":
                        statusCode = RequestStatus.InProcessing;
                        break;
                    default:
                        continue;
                }
                result.Add(new Request(dataSource, link, type, statusCode));
            }
            return result;
        }

        private System.Data.DataSet UnprocessedAdapterComeList()
        {
            return CreateCommandArguments().ExecuteDataSetSp("dbo.UnprocessedAdapterComeList", 1);
        }

        /// <summary>
        /// The outer try catches failures outside the per-request loops, such as resolving the
        /// adapter. The finally block logs completion even after the early return or an exception.
        /// </summary>
        private void GetStatusOrResult(string requestType, List<Request> requests)
        {
            if (requests.Count == 0)
            {
                return;
            }
            try
            {
                // For example, links 12 and 15 give "12,15".
                var ids = requests.Select(request => request.Link.ToString(CultureInfo.InvariantCulture)).Join(",");
                Logger.Info($"Чтение результата заявлений \"{requestType}\" (ID: {ids})");

                if (requestType == MsuExtractSubjectCode)
                {
                    GetStatusOrResultMsuExtractSubject(requests);
                    return;
                }
                GetStatusOrResultOther(requestType, requests);
            }
            catch (Exception exception)
            {
                var message = $"Ошибка чтения результата заявлений \"{requestType}\"";
                Logger.Error(message, exception);
            }
            finally
            {
                Logger.Info("Завершение чтения результата заявлений \"" + requestType + "\"");
            }
        }

        private void GetStatusOrResultMsuExtractSubject(IEnumerable<Request> requests)
        {
            var dataSource = GetDataSource();
            // A non-empty string from CheckExtractSubjectNastr makes the whole group return
            // without writing any per-request log entry.
            if (!string.IsNullOrEmpty(MsuEGRPTasks.CheckExtractSubjectNastr((IBackgroundHandler)null, dataSource)))
            {
                return;
            }
            foreach (var request in requests)
            {
                try
                {
                    // The string result is logged as plain text, with no protocol.
                    var result = MsuEGRPTasks.GetRosreestrStatusRequest(null, dataSource, request.Link);
                    GetStatusOrResultLog(MsuExtractSubjectCode, request.Link, null, result);
                }
                catch (Exception exception)
                {
                    var message = $"Ошибка чтения результата заявления \"{MsuExtractSubjectCode}\" (ID: {request.Link})";
                    Logger.Error(message, exception);
                }
            }
        }

        private void GetStatusOrResultOther(string requestType, IEnumerable<Request> requests)
        {
            // The adapter is resolved once per type. If this fails, the exception reaches the
            // catch in GetStatusOrResult.
            var smev2Adapter = Smev2AdapterManager.GetSmev2Adapter(requestType);
            foreach (var request in requests)
            {
                try
                {
                    var smev2Data = smev2Adapter.GetResult(null, request.DataSource, requestType, request.Link.ToString(),
                        null);
                    GetStatusOrResultLog(requestType, request.Link, smev2Data.Protocol, smev2Data.Result.Description);
                }
                catch (Exception exception)
                {
                    var message = $"Ошибка чтения результата заявления \"{requestType}\" (ID: {request.Link})";
                    Logger.Error(message, exception);
                }
            }
        }

        /// <summary>
        /// Empty text and no protocol errors still produce the header line, followed by an empty
        /// body.
        /// </summary>
        private void GetStatusOrResultLog(string requestType, int link, Protocol protocol, string text)
        {
            var stringBuilder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(text))
            {
                stringBuilder.AppendLine(text);
            }
            if (GetProtocolErrors(protocol, out var errors))
            {
                stringBuilder.AppendLine(errors);
            }
            Logger.Info($"Результат чтения результата заявления \"{requestType}\" (ID: {link}):\n{stringBuilder}\n");
        }

        /// <summary>
        /// Recursive. The result is true if this protocol or any nested one has errors, even when
        /// this protocol has none of its own. For example, root "A" with no errors and inner "B"
        /// with error "x" gives "A:", then "B:", "x" and a blank line.
        /// </summary>
        private static bool GetProtocolErrors(Protocol protocol, out string stringProtocol)
        {
            stringProtocol = null;
            if (protocol == null)
            {
                return false;
            }
            // The errors are copied, so nested blocks can be appended without changing
            // protocol.Errors.
            var errors = new List<string>(protocol.Errors);
            foreach (var innerProtocol in protocol.InnerProtocols)
            {
                if (GetProtocolErrors(innerProtocol, out var error))
                {
                    errors.Add(error);
                }
            }
            if (errors.Count != 0)
            {
                var sb = new StringBuilder();
                sb.AppendLine(protocol.Title + ":");
                errors.ForEach(error => sb.AppendLine(error));
                stringProtocol = sb.ToString();
            }
            return errors.Count != 0;
        }

        private void SendRequests(string requestType, List<Request> requests)
        {
            if (requests.Count == 0)
            {
                return;
            }
            try
            {
                var ids = requests.Select(request => request.Link.ToString(CultureInfo.InvariantCulture)).Join(",");
                Logger.Info($"Подача заявлений \"{requestType}\" (ID: {ids})");

                if (requestType == MsuExtractSubjectCode)
                {
                    SendRequestsMsuExtractSubject(requests);
                    return;
                }
                SendRequestsOther(requestType, requests);
            }
            catch (Exception exception)
            {
                var message = $"Ошибка подачи заявлений \"{requestType}\"";
                Logger.Error(message, exception);
            }
            finally
            {
                Logger.Info("Завершение подачи заявлений \"" + requestType + "\"");
            }
        }

        /// <summary>
        /// This check uses a different overload from GetStatusOrResultMsuExtractSubject and passes
        /// no data source. A non-empty result skips the group without logging anything.
        /// </summary>
        private void SendRequestsMsuExtractSubject(IEnumerable<Request> requests)
        {
            if (!string.IsNullOrEmpty(MsuEGRPTasks.CheckExtractSubjectNastr((MacroSequence)null)))
            {
                return;
            }
            foreach (var request in requests)
            {
                try
                {
                    var stringBuilder = new StringBuilder();
                    MsuEGRPTasks.CreateRosreestrRequest(
                        null, request.DataSource, request.Link,
                        stringBuilder);
                    SendRequestLog(MsuExtractSubjectCode, request.Link, null,
                        stringBuilder.ToString());
                }
                catch (Exception exception)
                {
                    var message = $"Ошибка подачи заявления \"{MsuExtractSubjectCode}\" (ID: {request.Link})";
                    Logger.Error(message, exception);
                }
            }
        }

        private void SendRequestsOther(string requestType, IEnumerable<Request> requests)
        {
            var smev2Adapter = Smev2AdapterManager.GetSmev2Adapter(requestType);
            foreach (var request in requests)
            {
                try
                {
                    var smev2Data = smev2Adapter.SendRequest(null, request.DataSource, requestType, request.Link.ToString(),
                        null);
                    // The ID in the log is LinkInt from the adapter's result, not request.Link.
                    SendRequestLog(requestType, smev2Data.LinkInt, smev2Data.Protocol, smev2Data.Result.Description);
                }
                catch (Exception exception)
                {
                    var message = $"Ошибка подачи заявления \"{requestType}\" (ID: {request.Link})";
                    Logger.Error(message, exception);
                }
            }
        }

        private void SendRequestLog(string requestType, int link, Protocol protocol, string text)
        {
            var stringBuilder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(text))
            {
                stringBuilder.AppendLine(text);
            }
            if (GetProtocolErrors(protocol, out var errors))
            {
                stringBuilder.AppendLine(errors);
            }
            Logger.Info($"Результат подачи заявления \"{requestType}\" (ID: {link}):\n{stringBuilder}\n");
        }
    }
}
