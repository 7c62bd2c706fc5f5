/*
 * Routes group operations from the system monitor view by operation code. The codes cover
 * e-mailing journal data, printing a mode through its report template, opening a modeless
 * export-information form, showing a stored protocol, handing "EXECUTE_TASK" to the base
 * presenter, and reloading the model for any other code. Most branches do their work in a
 * background command. In those, failures go to SaveAndShowSvodError and non-empty progress text
 * goes to OnProgress. State shared across branches lives on SimpleModel: its LocalDbOutcome paging
 * file, its Tree of modes and its loaded data.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Views.UI.Admin;
using System.ComponentModel;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.Addins;
using Allabex.Core.Utils;
using System.Data;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Core.Tasks;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.DomainObjects.ReportManager.TaskArguments;
using Allabex.Core.ReportManager;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.ReportGenerator;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Tasks;
using System.IO;
using Allabex.Core.ServiceHelper;
using Allabex.Meta.DomainObjects;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Webservice.Lib;
using System.Web;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Core.AddinManager;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    /// <summary>
    /// Presenter for the monitor view. It extends the dictionary presenter template and overrides
    /// only the group-operation entry point.
    /// </summary>
    public class SvodMonitorPresenter : BaseDictionaryPresenterTemplate<ISvodMonitorView, SvodMonitorModel>
    {
        /// <summary>
        /// Dispatches on args.OperationCode. args.Additional carries optional MODE, BEGIN_DATE,
        /// END_DATE, COLUMN and LINK values, and args.ObjectLinks carries the selected objects.
        /// </summary>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            #region Вспомогательная часть

            // Runs before every operation code. It queues the previous outcome's paging file for
            // asynchronous deletion but leaves the LocalDbOutcome reference in place; only the
            // data-loading branch clears it.
            if (SimpleModel.LocalDbOutcome != null && !string.IsNullOrEmpty(SimpleModel.LocalDbOutcome.PagingFileName))
                PathHelper.TryAsyncDeleteFile(SimpleModel.LocalDbOutcome.PagingFileName);

            #endregion
            switch (args.OperationCode)
            {
                case "EMAIL":
                    BeginBackgroundCommand("Отправка данных", BghInViewContextBuilder
                        .FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] args2) =>
                        {
                            result = null;
                            // A date is used only when the key exists and the boxed value is a
                            // DateTime. A missing key or a value of another type, such as a
                            // string, yields null.
                            DateTime? beginDate = args.Additional.ContainsKey("BEGIN_DATE") && args.Additional["BEGIN_DATE"] is DateTime
                                ? (DateTime?)args.Additional["BEGIN_DATE"]
                                : null;
                            DateTime? endDate = args.Additional.ContainsKey("END_DATE") && args.Additional["END_DATE"] is DateTime
                                ? (DateTime?)args.Additional["END_DATE"]
                                : null;
                            var mode = args.Additional.ContainsKey("MODE") ? args.Additional["MODE"].ToString() : "";
                            // Maps the mode to a numeric journal selector: "EXPORT_KSP" gives 2,
                            // "EXPORT_GKU" gives 1, and any other value, including a missing MODE,
                            // gives 4. The comparison is case-sensitive.
                            var iMode = mode == "EXPORT_KSP" ? 2 : (mode == "EXPORT_GKU" ? 1 : 4);
                            // Mail settings reuse this presenter's data source connection settings
                            // together with its decrypted connection password.
                            var emailSettings = new RemoteMessagingSettings
                            {
                                ConnectionSettings = DataSource.ConnectionSettings,
                                DecryptedPassword = DataSource.Connection.Password
                            };
                            SavedFormExportKSP.SendMailJurnal(bgHandler, emailSettings, iMode, beginDate, endDate);
                            return true;
                        }).OnFailed((s3, e3) =>
                            {
                                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при отправке данных", e3);
                            })
                        .OnProgress((s4, e4) =>
                        {
                            // Progress is forwarded only when text can be extracted, always with a
                            // percentage of 0.
                            var text = TryGetProgressText(s4, e4, false);
                            if (!string.IsNullOrEmpty(text))
                            {
                                OnProgress(s4, new ProgressChangedEventArgs(0, text));
                            }
                        }),
                        null);
                    break;

                case "PRINT":
                    PrintWithTemplate(args);
                    break;

                #region Выгрузки в требуемую журнал-информацию

                // ЖИ КСП
                case "EXPORT_KSP_INFO":
                // ЖИ ГКУ
                case "EXPORT_GKU_INFO":
                // ЖИ АМ
                case "EXPORT_AM_INFO":
                // ЖИ УБП
                case "EXPORT_UBP_INFO":
                // ЖИ УДП
                case "EXPORT_DEPR_INFO":
                // ЖИ Bars
                case "EXPORT_BARS_INFO":
                    // All six export-information codes share this branch. It opens the first
                    // selected object link in a modeless form on the current user's original data
                    // source and passes the operation code itself as the object code. At least one
                    // link must be selected.
                    DomainProvider.ResolvePresenter<SavedFormExportKSPInfoPresenter>(SvodApplication.CurrentUser.OriginalDataSource,
                        new SavedFormsDictionaryIdentifier
                        {
                            SavedForms = new List<SavedFormOpenInfo>
                                {
                                    new SavedFormOpenInfo
                                        {
                                            SavedFormLink = args.ObjectLinks[0]
                                        }
                                },
                            ObjectCodes = new List<string> { args.OperationCode }
                        },
                        new FrameContext(FrameType.Modeless)
                        {
                            FrameInfo = new FrameInfo
                            {
                                Text = "Информация об выгрузке"
                            }
                        })
                        .BeginOpen();
                    break;

                #endregion Выгрузки в требуемую журнал-информацию

                case "SHOW_HTML_PROTOCOL":
                {
                    // These locals are filled by the background delegate and read in OnCompleted,
                    // so the display step relies on completion running after the command body.
                    var data = string.Empty;
                    var protocol = string.Empty;
                    var mode = args.Additional.ContainsKey("MODE") ? args.Additional["MODE"].ToString() : "";
                    var column = args.Additional.ContainsKey("COLUMN") ? args.Additional["COLUMN"].ToString() : "";
                    var link = args.Additional.ContainsKey("LINK") ? args.Additional["LINK"].ToString() : "";
                    BeginBackgroundCommand("Чтение информации...", BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // Defaults to the view's outcome data source. When the outcome is a
                        // SvodMonitorModel with a DictionaryDataSource, that source is used
                        // instead.
                        Core.Data.DataSource dataSource = View.OutcomeInfo.DataSource;
                        var model = View.OutcomeInfo as SvodMonitorModel;
                        if (model != null && ((BaseDictionaryModel)model).DictionaryDataSource != null)
                            dataSource = ((BaseDictionaryModel)model).DictionaryDataSource;
                        var table = LoadDataModel2.SysMonitorValueByLink(bgHandler, mode, column, link,
                                        new LoadDataContext2(dataSource, false));
                        // With no rows, data and protocol stay empty, and the completion handler
                        // still runs with those empty strings.
                        if (table.HasRows())
                        {
                            // Mode matching is case-insensitive through ToLower. The "export_earc"
                            // mode reads the DATA and PROTOCOL columns; every other mode takes the
                            // first column of the first row as the protocol.
                            switch (mode.ToLower())
                            {
                                case "export_earc":
                                    data = table.Rows[0].FieldString("DATA");
                                    protocol = table.Rows[0].FieldString("PROTOCOL");
                                    break;
                                default:
                                    protocol = table.Rows[0][0].ToString();
                                    break;
                            }
                        }
                        return true;
                    }).OnCompleted((s2, e2) =>
                    {
                        switch (mode.ToLower())
                        {
                            case "export_earc":
                                // Uses the first active e-card extension. If there is none, or it
                                // supplies no data source, an error box is shown instead of any
                                // protocol.
                                var iExtension = PlatformAddinManager.GetActiveExtensions<IEcardsExtension>().FirstOrDefault();
                                var ds = iExtension != null ? iExtension.GetDataSource() : null;
                                if (ds != null)
                                {
                                    // The DATA text is parsed as a link string. Each e-card link
                                    // found is opened through the "Meta.FileArchive.EcardOpen"
                                    // task, and when there are none the HTML protocol is shown.
                                    var linkString = new LinkString(data);
                                    if (linkString != null && linkString.Ecards != null && linkString.Ecards.Any())
                                    {
                                        foreach (var eLink in linkString.Ecards)
                                        {
                                            TaskProvider.Tasks["Meta.FileArchive.EcardOpen"].Execute(new Dictionary<string, object>
                                                                                                        {
                                                                                                            { "link", new DocumentLink(eLink) },
                                                                                                            { "datasource", ds }
                                                                                                        });
                                        }
                                    }
                                    else
                                    {
                                        View.ShowHtmlProtocol(protocol, "Системный монитор");
                                    }
                                }
                                else
                                {
                                    ChooseBox.ShowError("Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...");
                                }
                                break;
                            case "243n_request_log":
                                // The stored text is HTML-decoded before being shown as plain
                                // text, so "&lt;b&gt;" appears as "<b>".
                                View.ShowPlainText("Системный монитор", HttpUtility.HtmlDecode(protocol));
                                break;
                            default:
                                View.ShowHtmlProtocol(protocol, "Системный монитор");
                                break;
                        }
                    }).OnFailed((s3, e3) =>
                    {
                        Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка", e3);
                    }));
                    break;
                }
                default:
                    // The match is case-insensitive, so "execute_task" also reaches the base
                    // implementation. Every other code, including null or empty, goes to the
                    // loading branch.
                    if (string.Equals(args.OperationCode, "EXECUTE_TASK", StringComparison.InvariantCultureIgnoreCase))
                    {
                        base.BackgroundOperation(args);
                    }
                    else
                    {
                        BeginBackgroundCommand("Загрузка данных", BghInViewContextBuilder
                            .FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] args2) =>
                            {
                                // The old outcome is dropped before loading; its paging file was
                                // already queued for deletion at the top of this method.
                                SimpleModel.LocalDbOutcome = null;
                                // For an empty code nothing is loaded, yet OnCompleted still
                                // notifies the view through AfterBackgroundOperation.
                                if (!string.IsNullOrEmpty(args.OperationCode))
                                {
                                    DateTime? beginDate = args.Additional.ContainsKey("BEGIN_DATE") && args.Additional["BEGIN_DATE"] is DateTime
                                        ? (DateTime?)args.Additional["BEGIN_DATE"]
                                        : null;
                                    DateTime? endDate = args.Additional.ContainsKey("END_DATE") && args.Additional["END_DATE"] is DateTime
                                        ? (DateTime?)args.Additional["END_DATE"]
                                        : null;
                                    SimpleModel.LoadData(bghandler, args.OperationCode, beginDate, endDate);
                                }
                                result = null;
                                return true;
                            }).OnCompleted(s2 =>
                            {
                                View.AfterBackgroundOperation(args);
                            }).OnFailed((s3, e3) =>
                            {
                                Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке данных", e3);
                            })
                            .OnProgress((s4, e4) =>
                            {
                                var text = TryGetProgressText(s4, e4, false);
                                if (!string.IsNullOrEmpty(text))
                                {
                                    OnProgress(s4, new ProgressChangedEventArgs(0, text));
                                }
                            }),
                            null);
                    }
                    break;
            }
        }


        /// <summary>
        /// Builds print arguments on the calling thread, fills in the local data and template in a
        /// background worker, and prints once the worker succeeds.
        /// </summary>
        private void PrintWithTemplate(ObjectGroupOperationEventArgs args)
        {
            // The viewer and report format are fetched synchronously before any background work
            // starts.
            var viewerFormat = DomainProxy.ExecuteCommand<ViewerPrintFormat>(new PrintAdapter().GetViewerPrintFormat, CommandArgumentsBuilder.Create(true, true));
            // The same argument object is captured by both the worker and the completion handler;
            // the worker fills in ReportData, and completion prints it.
            var printArgs =
                new PrintTaskArguments
                {
                    ReportBaseParameters = new ReportTaskParameters
                    {
                        TaskId = Guid.NewGuid(),
                        OutputDir = ReportManagerHelper.ReportManagerPath,
                        ReportFormat = viewerFormat.Format,
                        DocumentCode = "SVOD_MONITOR",
                        Params = new object[0],
                        Viewer = viewerFormat.Viewer
                    },
                    ReportData = new ReportPrintParameters
                    {
                        EmptyReportPrint = true,
                        PrintDataSets = new PrintData()
                    },
                    InputGenerateStatusCode = GenerateStatusEnum.Loaded,
                    TaskType = ReportTaskTypeEnum.PrintPdf
                };
            var handler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    #region Вспомогательная часть

                    // Unlike the other branches, MODE is read without a presence check, so callers
                    // of PRINT must supply it.
                    var mode = args.Additional["MODE"].ToString();
                    DateTime? beginDate = null;
                    if (args.Additional.ContainsKey("BEGIN_DATE") && args.Additional["BEGIN_DATE"] is DateTime) beginDate = (DateTime?)args.Additional["BEGIN_DATE"];
                    DateTime? endDate = null;
                    if (args.Additional.ContainsKey("END_DATE") && args.Additional["END_DATE"] is DateTime) endDate = (DateTime?)args.Additional["END_DATE"];

                    #endregion
                    // The template name is looked up in the model's mode tree by CODE. Single
                    // quotes are doubled for the filter expression, so mode O'K becomes 'O''K'. At
                    // least one row must match, and only the first row's TEMPLATE is used.
                    var templateName = SimpleModel.Tree.Select("CODE = '" + mode.Replace("'", "''") + "'")[0]["TEMPLATE"].ToString();
                    // The local DB outcome is loaded for the same mode and dates, and its paging
                    // file is handed to the print data as the local data source.
                    var inoutcome = SimpleModel.LoadLocalDBOutcome(bghandler, mode, beginDate, endDate, true);
                    printArgs.ReportData.DataLocal = new PrintDataLocal(inoutcome.PagingFileName);
                    printArgs.ReportData.PrintDataSets.TemplateName = templateName;

                    // The template body is loaded by name from this presenter's DataSource rather
                    // than from the dictionary data source.
                    printArgs.ReportData.PrintDataSets.Template = LoadDataModel2.GetPrintTemplate(bghandler, templateName,
                                                                                                    new LoadDataContext2(
                                                                                                        DataSource, false));
                    result = null;
                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // Printing happens only on CompleteState.Success. The arguments are printed
                    // first as PrintPdf and then, after TaskType is changed on the same object, as
                    // PrintOnly.
                    if (e2 == CompleteState.Success)
                    {
                        PrintManager.Print(printArgs);
                        printArgs.TaskType = ReportTaskTypeEnum.PrintOnly;
                        PrintManager.Print(printArgs);
                    }
                }).OnFailed((s2, e2) =>
                {
                    Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при подготовке к печати", e2);
                })
                .BGHandlerType(BGHandlerTypes.WorkerCustom)
                .Build(new BackgroundHandlerContext(), null);
            // The operation starts only if the built handler reports it is ready; otherwise
            // nothing is printed and no error is shown.
            if (handler.IsReady)
                handler.ExecuteOperation("Подготовка к печати...");
        }
    }
}
