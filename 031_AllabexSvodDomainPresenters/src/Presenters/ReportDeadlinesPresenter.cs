/*
 * Handles the deadline-report view's load and print requests, running the slow work off the UI
 * thread. Loading fetches a DataSet for the chosen year, period and organisation-type flags in the
 * background and then hands it to the view. Printing reads the report name from that DataSet's
 * fourth table and fills a print task. It loads the print template in the background, and only
 * after that succeeds does it send the task to the print manager twice.
 */
using System.Data;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ServiceHelper;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.Views.UI;
using Allabex.Webservice.Lib;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    [KnownEntityID("ReportDeadlines")]
    public class ReportDeadlinesPresenter : BaseSvodSimplePresenter<IReportDeadlinesView, ReportDeadlinesModel>
    {
        public override void SubscribeToViewEvents()
        {
            // The base subscriptions are set up first, and the unsubscribe method below removes
            // handlers in the reverse order.
            base.SubscribeToViewEvents();
            View.LoadPrintReport += View_LoadPrintReport;
            View.PrintReport += View_PrintReport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadPrintReport -= View_LoadPrintReport;
            View.PrintReport -= View_PrintReport;
            base.UnsubscribeFromViewEvents();
        }

        void View_PrintReport(IReportDeadlinesView sender, PrintReportDeadlinesEventArgs args)
        {
            DataSet ds = args.Data;
            // At least four tables and one row in the first table are needed, because table 3
            // holds the settings and cell [0][0] of table 0 holds the template name; anything less
            // prints nothing.
            if (ds == null || ds.Tables.Count < 4 || ds.Tables[0].Rows.Count == 0)
                return;

            // The print format is fetched on the calling thread before any background work starts.
            ViewerPrintFormat printFormat = DomainProxy.ExecuteCommand<ViewerPrintFormat>(new PrintAdapter().GetViewerPrintFormat, CommandArgumentsBuilder.Create(true, true));

            DataSet nastr = new DataSet();
            // A copy is added because a DataTable already owned by ds cannot be added to a second
            // DataSet.
            nastr.Tables.Add(ds.Tables[3].Copy());
            DataRow[] rows = nastr.Tables[0].Select("[NASTR] = 'REPORT_NAME'");
            string fileName = "";
            // If no REPORT_NAME row exists, the file and variant names stay empty.
            if (rows.Length != 0)
                fileName = rows[0]["VALUE"].ToString();

            PrintTaskArguments printArgs = new PrintTaskArguments
            {
                ReportBaseParameters = new ReportTaskParameters
                {
                    TaskId = System.Guid.NewGuid(),
                    OutputDir = Allabex.Core.ReportManager.ReportManagerHelper.ReportManagerPath,
                    ReportFormat = printFormat.Format,
                    DocumentCode = "REPORTDEADLINES",
                    Params = new object[0],
                    Viewer = printFormat.Viewer,
                    FileName = fileName,
                    VariantName = fileName
                },
                ReportData = new Allabex.Core.DomainObjects.ReportManager.TaskArguments.ReportPrintParameters
                {
                    EmptyReportPrint = true,
                    PrintDataSets = new Allabex.Core.DomainObjects.ReportManager.TaskArguments.PrintData()
                },
                InputGenerateStatusCode = Allabex.Core.ReportManager.Enumerators.GenerateStatusEnum.GenerationSucceeded,
                TaskType = Allabex.Core.ReportManager.Enumerators.ReportTaskTypeEnum.Client
            };

            // This delegate runs on a background thread and fills printArgs, which is captured by
            // the closure and read later by the completion callback.
            IBackgroundHandler handler = BghBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
            {
                string tmpleName = ds.Tables[0].Rows[0][0].ToString();
                var context = new LoadDataContext2(DataSource, false);

                printArgs.ReportData.PrintDataSets.Data = ds;
                printArgs.ReportData.PrintDataSets.Nastr = nastr;
                printArgs.ReportData.PrintDataSets.TemplateName = tmpleName;
                printArgs.ReportData.PrintDataSets.Template = LoadDataModel2.GetPrintTemplate(bghandler, tmpleName, context);

                result = null;
                return true;
            }).
                BGHandlerType(BGHandlerTypes.Asynchronic).
                OnCompleted(delegate(object s2, CompleteState e2)
                {
                    if (e2 == CompleteState.Completed)
                    {
                        PrintManager.Print(printArgs);
                        // The same argument object is printed first as a Client task and then,
                        // after changing its type, as a Builder task, so the order of these lines
                        // matters.
                        printArgs.TaskType = Allabex.Core.ReportManager.Enumerators.ReportTaskTypeEnum.Builder;
                        PrintManager.Print(printArgs);
                    }
                }).
                OnFailed((s2, e2) =>
                             {
                                 Tasks.SaveAndShowSvodError("Ошибка при печати", e2);
                             }).Build(new BackgroundHandlerContext(), null);
            // If the handler is not ready, nothing is printed, yet the view is still notified
            // below.
            if (handler.IsReady)
                handler.ExecuteOperation("Подготовка к печати...");

            // This is called right after starting the asynchronous operation, not when printing
            // finishes.
            View.AfterPrintReportDeadlines();
        }

        void View_LoadPrintReport(IReportDeadlinesView sender, LoadPrintReportDeadlinesEventArgs args)
        {
            // The result is assigned inside the background delegate and read in OnCompleted; on
            // failure the view never receives it.
            DataSet ds = null;

            BeginBackgroundCommand("Подготовка данных для отчета о сроках предоставления отчетности ...",
                                   BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
            {
                ds = LoadDataModel2.GetDataReportDeadlines(bghandler, args.Year, args.PeriodType, args.PeriodNumber,
                    args.IsOgv, args.IsVmo, args.IsTgvf, args.IsBudg, args.IsBuh, SimpleModel.OutcomeIdentifier.Mode,
                    new LoadDataContext2(DataSource, false));

                result = null;
                return true;
            }).
                OnCompleted((OnCompletedCommand)delegate { View.AfterLoadReportDeadlines(ds); }).
                OnFailed((s3, e3) =>
                             {
                                 Tasks.SaveAndShowSvodError("Ошибка при подготовке данных для отчета о сроках предоставления отчетности", e3);
                             }));
        }
    }
}
