/*
 * Turns a print request into a background print task on the reports service, and fetches print
 * template lists through the same client. LongPrint flattens a PrintServiceParam into a
 * CreatePrintTaskRequest, using BuildRequestParam and its four Build* helpers. It then submits the
 * request through BackgroundTasksManager and returns only the new task's id. The session's
 * DataSource is read again on each call, so every request carries the access token of whatever
 * user session the accessor exposes at that moment.
 */
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Services.Long;
using Allabex.Reports.Client;
using Allabex.Reports.Core.BackgroundTasks;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.Service.BackgroundTasks;
using Allabex.Webservice.Client.BackgroundTasks;

namespace Allabex.WebNext.Reports.Providers
{
    public class PrintTaskProvider(
        IUserSessionAccessor userSessionAccessor,
        BackgroundTasksManager backgroundTasksManager,
        PrintTasksClient printTasksClient)
        : IPrintProvider
    {
        private IUserSessionAccessor UserSessionAccessor { get; } = userSessionAccessor;

        /// <summary>
        /// This is resolved on every access rather than captured at construction, so the session
        /// and its access token follow the accessor's current state.
        /// </summary>
        private UserSession UserSession => UserSessionAccessor.UserSession;

        private Core.Data.DataSource DataSource => UserSession.DataSource;

        private BackgroundTasksManager BackgroundTasksManager { get; } = backgroundTasksManager;

        private PrintTasksClient PrintTasksClient { get; } = printTasksClient;

        /// <summary>
        /// Returns as soon as the task has been created, not when printing finishes. The caller
        /// gets only the service's TaskId and has to follow the task by that id. The title ends up
        /// in PrintTaskInfo.Title.
        /// </summary>
        public async Task<LongTaskInfo> LongPrint(PrintServiceParam printServiceParam, string title, bool polling = false, CancellationToken cancellationToken = default)
        {
            var requestParam = BuildRequestParam(printServiceParam, title);
            // The create call is wrapped as a delegate so BackgroundTasksManager runs it with its
            // own token ct. The caller's cancellationToken goes to RunAsync alongside it.
            var result = await BackgroundTasksManager.RunAsync(
                async ct => await PrintTasksClient.CreateTaskAsync(requestParam, DataSource.AccessToken, ct),
                cancellationToken);
            return new LongTaskInfo { Id = result.TaskId };
        }

        /// <summary>
        /// Passes the request straight to the client and adds the current session's access token.
        /// Nothing is cached.
        /// </summary>
        public Task<PrintTemplatesDto> GetPrintTemplatesAsync(GetPrintTemplatesRequest request, CancellationToken cancellationToken = default)
        {
            return PrintTasksClient.GetPrintTemplatesAsync(request, DataSource.AccessToken, cancellationToken);
        }

        /// <summary>
        /// Fields are copied one to one, and the nested Info objects come from the static helpers
        /// below, each reading only from param. The TaskArguments values are assigned by reference,
        /// not cloned, so the request shares those objects with param.
        /// </summary>
        private CreatePrintTaskRequest BuildRequestParam(PrintServiceParam param, string title)
        {
            // param.PrintOutcome and its TaskArguments are dereferenced unconditionally, so both
            // must be set before this is called.
            var request =  new CreatePrintTaskRequest
                {
                    ObjectCode = param.PrintOutcome.ObjectCode,
                    TemplateName = param.PrintOutcome.TemplateName,
                    Templates = param.PrintOutcome.Templates,
                    DataTemplate = param.PrintOutcome.DataTemplate,
                    PrintTargetType = param.PrintType,
                    PrintTaskInfo = new PrintTaskInfo
                    {
                        Title = title,
                        ResultHandler = "PRINT_RESULT",
                        PrintDocInfo = BuildPrintDocInfo(param),
                        PrintReportInfo = BuildPrintReportInfo(param),
                        PrintListInfo = BuildPrintListInfo(param),
                        PrintSettingsInfo = BuildPrintSettingsInfo(param),
                        ReportOutcome = param.ReportOutcome,
                        Dictionary = param.Dictionary,
                        BusinessPeriod = param.BusinessPeriod,
                        ReportBaseParameters = param.PrintOutcome.TaskArguments.ReportBaseParameters,
                        ReportPrintParameters = param.PrintOutcome.TaskArguments.ReportData,
                        ListParam = param.ListParam,
                        FileArchiveParams = param.PrintOutcome.TaskArguments.FileArchiveParams,
                        MultiDataParams = param.MultiDataParams,
                        ClientParams = param.ClientParams,
                        Data = param.Data
                    }
                };
            // ReportBaseParameters is the same object as
            // param.PrintOutcome.TaskArguments.ReportBaseParameters, so this also sets OutputDir
            // on the caller's PrintOutcome. The folder is the user's report directory, the same
            // one under which PrintWorkerProvider creates per-task download folders.
            request.PrintTaskInfo.ReportBaseParameters.OutputDir = Core.WebNext.Models.PathProvider.UserRepGenPhysical(UserSession);
            return request;
        }

        private static PrintDocInfo BuildPrintDocInfo(PrintServiceParam param)
        {
            return new PrintDocInfo
            {
                Links2 = param.Links2,
                DocLinks = param.DocLinks
            };
        }

        /// <summary>
        /// ExecSqueryParams is read from param itself, while the other fields come from
        /// param.PrintOutcome.
        /// </summary>
        private static PrintReportInfo BuildPrintReportInfo(PrintServiceParam param)
        {
            return new PrintReportInfo
            {
                ReportLink = param.PrintOutcome.ReportLink,
                ReportXml = param.PrintOutcome.ReportXml,
                UseReportXml = param.PrintOutcome.UseReportXml,
                SvodReportLink = param.PrintOutcome.SvodReportLink,
                NastrReportPath = param.PrintOutcome.NastrReportPath,
                ExecSqueryParams = param.ExecSqueryParams
            };
        }

        private static PrintListInfo BuildPrintListInfo(PrintServiceParam param)
        {
            var result = new PrintListInfo
            {
                IsPrintList = param.PrintOutcome.TaskArguments.IsPrintList,
                InputResultFiles = param.PrintOutcome.TaskArguments.InputResultFiles,
                InputProtocol = param.PrintOutcome.TaskArguments.InputProtocol
            };
            return result;
        }

        private static PrintSettingsInfo BuildPrintSettingsInfo(PrintServiceParam param)
        {
            return new PrintSettingsInfo
            {
                IsTrace = param.IsTrace,
                IsLogging = param.IsLogging,
                IsDebugMode = param.IsDebugMode,
                NoLoadTemplate = param.NoLoadTemplate,
                NoUsePrintService = param.NoUsePrintService,
                VariousDbMode = param.VariousDBMode,
                Flags = param.Flags,
                ReportsServiceSettings = param.ReportsServiceSettings,
                FeedbackReportFileName = param.FeedbackReportFileName
            };
        }
    }
}
