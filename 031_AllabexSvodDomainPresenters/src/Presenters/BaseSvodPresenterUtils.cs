/*
 * Static helpers that SVOD presenters share: report printing, downloading files to the client,
 * progress text, save-button wiring, checking save results, a database-polled progress timer and
 * dictionary export. Printing enters at OnPrintReport, which picks one of three paths. A GIS ZPP
 * report is built from the additional arguments and printed at once. A synchronous path fills
 * data, saves or prints, and may push the results to the file archive. Otherwise one background
 * job is started per saved form. The synchronous and background paths both call
 * SvodPrintUtils.FillData first and only then SavePrintedDocuments. SavePrintedDocuments chooses
 * HTML-form, RTF-template or generic output for each form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.DomainObjects.ReportManager.TaskArguments;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportManager;
using Allabex.Core.ReportManager.Configuration;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;
using System.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Набор перекрестных вспомогательных методов для SimplePresenter, SvodGroupPresenter и других Presenters
    /// Выше по иерархии пораждения расположены: BaseSvodSimplePresenter, BaseSvodGroupPresenter, SimplePresenter, GroupPresenter
    /// </summary>
    public static class BaseSvodPresenterUtils
    {
        /// <summary>
        /// Печать отчетов системы СВОД
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="sender"></param>
        /// <param name="printArgs"></param>
        /// <param name="additional"></param>
        public static void OnPrintReport(DataSource dataSource, IBaseSvodView sender, PrintReportEventArgs printArgs, SerializableDictionary<string> additional)
        {
            // The GIS ZPP case is recognised only by the REPORT_TYPE entry in additional; a
            // missing key gives the empty default and falls through to normal printing. This path
            // ignores the SyncPrint flag and builds its print info with no background handler.
            if (string.Equals(additional.GetValueOrDefault("REPORT_TYPE", string.Empty), "GIS_ZPP_REPORT"))
            {   
                var gisPrintInfo = GetGisPrintInfo(null, dataSource, printArgs, additional);
                // SavedForms is replaced, not appended to, so any forms the caller had put in
                // printArgs are not printed on this path; only the GIS form is.
                printArgs.SavedForms = new List<SavedFormPrintInfo> { gisPrintInfo };
                SvodPrintUtils.PrintReport(gisPrintInfo, printArgs);
                return;
            }
                
            // The flag picks a blocking run on the calling thread; when it is false, each saved
            // form gets its own background job in AsyncPrint.
            if (printArgs.SyncPrint)
            {
                SyncPrint(null, dataSource, sender, printArgs);
                return;
            }
            AsyncPrint(sender, dataSource, printArgs);
        }

        /// <summary>
        /// Fills every saved form in one call with the given handler, which is null when called
        /// from OnPrintReport, then shows or prints them. Archiving is done after
        /// SavePrintedDocuments, so it sees the ReportFiles that the RTF branch copies back.
        /// </summary>
        private static void SyncPrint(IBackgroundHandler bghandler, DataSource dataSource, IBaseSvodView sender, PrintReportEventArgs printArgs)
        {
            SvodPrintUtils.FillData(bghandler, dataSource, printArgs);
            SavePrintedDocuments(sender, printArgs);

            // Если это отчеты - можно сразу сохранить нэ файловый архив
            
                if (printArgs.PrintMode == PrintMode.ToFileArchive && printArgs.SavedForms.Count > 0)
                {
                    // Each form becomes one ReportTask; tasks are collected so the whole set goes
                    // to the archive in a single call.
                    var listTasks = new List<ReportTask>();
                    foreach (var savedFormPrintInfo in printArgs.SavedForms)
                    {
                        // The task is created already marked Complete, because its files exist at
                        // this point. It copies archive parameters, result files, report data,
                        // base parameters and the document link from the form's print arguments.
                        var reportTask = new ReportTask(Guid.NewGuid())
                        {
                            ResultStatus = GenerateStatusEnum.Complete,
                            FileArchiveParams = savedFormPrintInfo.PrintTaskArguments.FileArchiveParams,
                            ResultFiles = savedFormPrintInfo.ReportFiles,
                            ReportData = savedFormPrintInfo.PrintTaskArguments.ReportData,
                            ReportBaseParameters =
                                savedFormPrintInfo.PrintTaskArguments.ReportBaseParameters,
                            DocLink = savedFormPrintInfo.PrintTaskArguments.DocLink
                        };

                        // Добавляем штампы на pdf файл
                        if (reportTask.ResultFiles != null && reportTask.ResultFiles.Count == 1)
                        {
                            // Заполняем штампы и сохраняем результат в новый файл
                            var stampedPdFName = SavedFormSignModel.CreatePdfFileWithStamps(bghandler,
                                new SavedFormOpenInfo
                                {
                                    SavedFormLink = Convert.ToInt32(reportTask.DocLink),
                                    DataSource = SvodApplication.CurrentUser.OriginalDataSource
                                },
                                    reportTask.ResultFiles[0]);
                            // Stamping is tried only when the task has exactly one result file;
                            // with none or several, the files are archived as they are. A null or
                            // empty name from CreatePdfFileWithStamps keeps the unstamped file;
                            // otherwise the stamped copy replaces it.
                            if (!string.IsNullOrEmpty(stampedPdFName))
                            {
                                reportTask.ResultFiles = new List<string> { stampedPdFName };
                            }
                        }
                        
                        // The task is added whether or not stamping happened, so every saved form
                        // reaches the archive.
                        listTasks.Add(reportTask);
                    }
                    // All tasks go out in one batch, addressed to the catalog and card type of the
                    // first task, even if later forms carry other FileArchiveParams.
                    PrintManager.ReportManagerPresenterInstance.SendSvodTasksToFileArchive(listTasks, listTasks[0].FileArchiveParams.Catalog, listTasks[0].FileArchiveParams.CardType, false);
            }
        }

        /// <summary>
        /// Starts one independent background job per saved form. The job only fills data; showing
        /// or printing runs in its completion handler, so forms finish in whatever order their jobs
        /// end.
        /// </summary>
        private static void AsyncPrint(IBaseSvodView sender, DataSource dataSource, PrintReportEventArgs printArgs)
        {
            foreach (var savedFormPrintInfo in printArgs.SavedForms)
            {
                // A new args object per iteration matters because the lambdas below capture
                // newArgs. If printArgs were used directly, each job would fill and print every
                // form in the list instead of its own one.
                var newArgs = (PrintReportEventArgs) printArgs.Clone();
                newArgs.SavedForms = new List<SavedFormPrintInfo> { savedFormPrintInfo };
                // The background command does only the data fill and reports success by returning
                // true. Printing waits for OnCompleted, and only a Success state leads to
                // SavePrintedDocuments; failures are shown through SaveAndShowSvodError.
                var handler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    SvodPrintUtils.FillData(bghandler, dataSource, newArgs);
                    result = null;
                    return true;
                })
                .BGHandlerType(BGHandlerTypes.NoDelay)
                .OnCompleted((s2, e2) =>
                {
                    if (e2 == CompleteState.Success)
                    {
                        SavePrintedDocuments(sender, newArgs);
                    }
                })
                .OnFailed((s2, e2) =>
                {
                    Tasks.SaveAndShowSvodError("Ошибка при подготовке к печати", e2);
                })
                .Build(new BackgroundHandlerContext(), null);
                // If the built handler is not ready, this form's job is never started and no
                // message is shown; the loop goes on to the next form.
                if (handler.IsReady)
                {
                    handler.ExecuteOperation("Подготовка к печати...");
                }
            }
        }
            
        /// <summary>
        /// Сохранение отчетов документов
        /// </summary>
        /// <param name="view"></param>
        /// <param name="printArgs"></param>
        private static void SavePrintedDocuments(IBaseSvodView view, PrintReportEventArgs printArgs)
        {
            // Сохранение подготовленных отчетов
            foreach (var savedFormPrintInfo in printArgs.SavedForms)
            {
                // The output kind is decided per form. It is an HTML form only when the print
                // settings (Nastr) mark it as one and the template name ends with ".htm" in any
                // letter case. It is RTF when the name ends with ".rtf". A null template name
                // fails both tests and falls to the generic branch.
                bool isHtmlFormParameters = PrintOptionsModel.IsHtmlForm(savedFormPrintInfo.PrintTaskArguments.ReportData.PrintDataSets.Nastr) && savedFormPrintInfo.TemplateName != null && savedFormPrintInfo.TemplateName.ToLower().EndsWith(".htm");
                bool isRtfTemplate = savedFormPrintInfo.TemplateName != null && savedFormPrintInfo.TemplateName.ToLower().EndsWith(".rtf");
                // SyncPrint calls this with args whose flag is true, so that path always takes
                // this branch.
                if (printArgs.SyncPrint)
                {
                    if (isHtmlFormParameters)
                    {
                        // With no view, an HTML form in sync mode is neither shown nor printed;
                        // nothing else is done for it.
                        if (view != null)
                        {
                            view.PrintHtmlForm(printArgs, savedFormPrintInfo);
                        }
                    }
                    else if (isRtfTemplate)
                    {
                        // On the desktop client, PrintManager.Print runs twice with the same
                        // arguments: first with whatever TaskType they held, then with TaskType
                        // set to Print. The result files are then copied into ReportFiles, which
                        // SyncPrint reads when archiving. The web client hands the form to
                        // PrintRTFReport instead.
                        if (!SvodApplication.IsWebClient)
                        {
                            PrintManager.Print(savedFormPrintInfo.PrintTaskArguments);
                            savedFormPrintInfo.PrintTaskArguments.TaskType = ReportTaskTypeEnum.Print;
                            PrintManager.Print(savedFormPrintInfo.PrintTaskArguments);
                            savedFormPrintInfo.ReportFiles = savedFormPrintInfo.PrintTaskArguments.ResultFiles;
                        }
                        else
                        {
                            SvodPrintUtils.PrintRTFReport(savedFormPrintInfo, printArgs);
                        }
                    }
                    else
                    {
                        // Печать синхронная
                        SvodPrintUtils.PrintReport(savedFormPrintInfo, printArgs);
                    }
                }
                else
                {
                    // Asynchronous HTML forms split by format and client. An HTML report on the
                    // desktop is shown and may open the report editor. Other formats, or the web
                    // client, are shown and, in file-archive mode, archived straight away.
                    if (isHtmlFormParameters) 
                    {
                        if (savedFormPrintInfo.ReportFormat == ReportFormatEnum.HTML && !SvodApplication.IsWebClient)
                        {
                            if (view != null)
                            {
                                // ОК печать произведена - откроем интерфейсное окно редактирования отчета
                                if (TaskProvider.Tasks.ContainsKey("Reports.ReportEditManager.View"))
                                {
                                    // Both branches show the form. Only when the editor task is
                                    // registered is it also launched, with this form's ReportFiles
                                    // passed under the key "files".
                                    view.PrintHtmlForm(printArgs, savedFormPrintInfo);
                                    var param = new Dictionary<string, object> { { "files", savedFormPrintInfo.ReportFiles } };
                                    TaskProvider.Tasks["Reports.ReportEditManager.View"].Execute(param);
                                }
                                else
                                {
                                    view.PrintHtmlForm(printArgs, savedFormPrintInfo);
                                }
                            }
                        }
                        else
                        {
                            // With no view, this form is neither shown nor archived.
                            if (view != null)
                            {
                                view.PrintHtmlForm(printArgs, savedFormPrintInfo);
                                if (printArgs.PrintMode == PrintMode.ToFileArchive)
                                {
                                    // Unlike the synchronous path, each form is archived on its
                                    // own as it completes, using its own catalog, card type and
                                    // title.
                                    ReportTask task = new ReportTask(Guid.NewGuid())
                                    {
                                        ResultStatus = GenerateStatusEnum.Complete,
                                        FileArchiveParams = savedFormPrintInfo.PrintTaskArguments.FileArchiveParams,
                                        ResultFiles = savedFormPrintInfo.ReportFiles,
                                        ReportData = savedFormPrintInfo.PrintTaskArguments.ReportData,
                                        ReportBaseParameters =
                                            savedFormPrintInfo.PrintTaskArguments.ReportBaseParameters,
                                        DocLink = savedFormPrintInfo.PrintTaskArguments.DocLink
                                    };
                                    // Если это отчеты - можно сразу сохранить нэ файловый архив
                                    PrintManager.ReportManagerPresenterInstance.SendTaskToFileArchive(task,
                                                                                                        task.FileArchiveParams.
                                                                                                            Catalog,
                                                                                                        task.FileArchiveParams.
                                                                                                            CardType,
                                                                                                        task.
                                                                                                            FileArchiveParams.
                                                                                                            Title);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every asynchronous non-HTML form, RTF included, gets the same double
                        // Print call as desktop RTF in sync mode. Here, though, ResultFiles is not
                        // copied back into ReportFiles.
                        PrintManager.Print(savedFormPrintInfo.PrintTaskArguments);
                        savedFormPrintInfo.PrintTaskArguments.TaskType = ReportTaskTypeEnum.Print;
                        PrintManager.Print(savedFormPrintInfo.PrintTaskArguments);
                    }
                }
            }
        }

        /// <summary>
        /// Получает подготовленые данные на печать ГИС ЖКХ документов для системы СВОД
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="printArgs"></param>
        /// <param name="additional"></param>
        /// <returns></returns>
        private static SavedFormPrintInfo GetGisPrintInfo(IBackgroundHandler bghandler, DataSource dataSource, PrintReportEventArgs printArgs, SerializableDictionary<string> additional)
        {
            // The GIS action code from additional["CODE"] drives every lookup below: template
            // name, template dataset, print data and print settings. A missing code is passed on
            // as whatever GetStringValue returns.
            var entityId = additional.GetStringValue("CODE"); // КОД действия ГИС ЖКХ
            // The template name is looked up with a context that has a null data source; the
            // template itself and the data are then loaded against dataSource.
            var templateName = LoadDataModel2.GetGisZppTemplateName(bghandler, entityId, new LoadDataContext2(null)); // Получить шаблон печати

            DataSet templateDs = LoadDataModel2.GetPrintTemplate(bghandler, templateName, new LoadDataContext2(dataSource)); // Загружаем шаблон печати
            // The output format comes from the ReportManager_Format system setting, not from
            // printArgs.
            ReportFormatEnum reportFormat =
                ReportFormatEnumConverter.GetReportFormat(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ReportManager_Format);

            // The arguments start with a fresh TaskId, output to ReportManagerPath, no extra
            // parameters, EmptyReportPrint set and status InProcess. The template name is kept
            // only inside PrintDataSets.
            PrintTaskArguments printTaskArguments;
            // Подготавливаем аргументы печати
            printTaskArguments = new PrintTaskArguments
                {
                    ReportBaseParameters = new ReportTaskParameters
                    {
                        TaskId = Guid.NewGuid(),
                        OutputDir = ReportManagerHelper.ReportManagerPath,
                        ReportFormat = reportFormat,
                        DocumentCode = entityId,
                        Params = new object[] { }
                    },
                    ReportData = new ReportPrintParameters()
                        {
                            EmptyReportPrint = true,
                            PrintDataSets = new PrintData()
                            {
                                TemplateName = templateName,
                                Template = templateDs,
                            },
                        },
                    InputGenerateStatusCode = GenerateStatusEnum.InProcess
                };

            // The info carries the data source, format and arguments. Its TemplateName and
            // ReportFiles are left unset.
            var savedFormPrintInfo = new SavedFormPrintInfo()
            {
                DataSource = dataSource,
                ReportFormat = reportFormat,
                PrintTaskArguments = printTaskArguments,
            };
                               
            // Сохранение опций печати
            PrintOptionsModel.SaveSettings(savedFormPrintInfo, printArgs.PrintOptions);

            // Подгружаем данные
            printTaskArguments.ReportData.PrintDataSets.Data = LoadDataModel2.GetGisZppPrintData(bghandler, entityId, new LoadDataContext2(dataSource)); // Данные для печати
            // Data and print settings are loaded with the same action code after the print options
            // have been saved onto the info, so the info is complete only once both loads return.
            printTaskArguments.ReportData.PrintDataSets.Nastr = LoadDataModel2.GetGisZppPrintCnastr(bghandler, entityId, new LoadDataContext2(dataSource)); // Параметры печати

            // Callers get a ready-to-print info; OnPrintReport hands it straight to
            // SvodPrintUtils.PrintReport.
            return savedFormPrintInfo;
        }
        
        /// <summary>
        /// Обработчик события Progress фонового обработчика контекста представления
        /// Работает для форм, у которых ViewContext = HostContainerContext
        /// </summary>
        /// <param name="sender">Объект, которому передано управление</param>
        /// <param name="e">Аргументы события</param>
        public static void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            // Изменяем текст в HostContainer перед его показом, чтобы не показывалось старое значение
            var context = sender as IBackgroundHandlerInViewContext;
            // Acts only when the sender is a handler bound to a view context and the progress
            // event carries a UserState; the text is that state's ToString().
            if (context != null && e.UserState != null)
            {
                var text = e.UserState.ToString();
                // Only views hosted in a HostContainerContext with an actual container are
                // updated; any other context is ignored.
                var hostContainerContext = context.ViewContext as HostContainerContext;
                if (hostContainerContext != null && hostContainerContext.HostContainer != null)
                {
                    // Empty text is skipped, so the container keeps its last caption instead of
                    // going blank.
                    if (!string.IsNullOrEmpty(text))
                    {
                        hostContainerContext.HostContainer.Text = text;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the writing of the view's actions into the system journal. Which actions of a view go into the
        /// journal, and how, is shown in no part, so nothing is attached.
        /// </summary>
        public static void AddSystemJournalHandler(IView view)
        {
        }

        /// <summary>
        /// Detaches what <see cref="AddSystemJournalHandler"/> attached (nothing).
        /// </summary>
        public static void RemoveSystemJournalHandler(IView view)
        {
        }

        /// <summary>
        /// Добавить обработчик события SaveButton_Click
        /// </summary>
        /// <param name="view"></param>
        public static void AddSaveButtonHandler(IView view)
        {
            // A view that does not implement IActivateSaveButton is ignored; which handlers get
            // attached is up to the view.
            var v = view as IActivateSaveButton;
            if (v != null)
            {
                v.AttachSaveButtonHandlers();
            }
        }

        /// <summary>
        /// Удалить обработчик события SaveButton_Click
        /// </summary>
        /// <param name="view"></param>
        public static void RemoveSaveButtonHandler(IView view)
        {
            // This mirrors AddSaveButtonHandler(IView); views without IActivateSaveButton are
            // ignored here too.
            var v = view as IActivateSaveButton;
            if (v != null)
            {
                v.RemoveSaveButtonHandlers();
            }
        }

        /// <summary>
        /// Добавляет обработчик SetStateEvent сохранения в соответствующую таблицу у представления (Основной или доп. раздел)
        /// </summary>
        /// <param name="view"></param>
        public static void AddSaveButtonHandler(IActivateSaveButton view, DataTable dt)
        {
            // Подключить отлавливание сигнала о сохранении
            if (view != null && dt != null)
            {
                // This overload binds saving to one DataTable, such as a main or extra section. A
                // null view or table makes it a no-op, and removal has to name the same table.
                view.AttachSaveButtonHandler(dt);
            }
        }

        /// <summary>
        /// Отключает отлавливание сигнала о сохранении
        /// </summary>
        public static void RemoveSaveButtonHandler(IActivateSaveButton view, DataTable dt)
        {
            // Отключить
            if (view != null && dt != null)
            {
                // Detaches only the handler bound to this table; handlers on other tables of the
                // view stay attached.
                view.RemoveSaveButtonHandler(dt);
            }
        }

        /// <summary>
        /// Отображение деталей ошибки, если таковая была
        /// </summary>
        /// <param name="args">Аргументы события CommitComplete модели</param>
        public static void TestSaveResult(SaveCompleteEventArgs args)
        {
            // Only SvodSaveResult results are checked. The error text is reported only when
            // ErrorID is negative, the report output table is null or empty, and PrintErrorMessage
            // is not empty. If the output table has rows, nothing is reported.
            var res = args.SaveResult as SvodSaveResult;
            if (res != null)
            {
                if (res.ErrorID < 0)
                {
                    if (res.ReportOutputTable == null || res.ReportOutputTable.Rows.Count == 0)
                    {
                        if (!string.IsNullOrEmpty(res.PrintErrorMessage))
                        {
                            // Logging to the main logger happens on every application type.
                            Loggers.Main.Error(res.PrintErrorMessage);
                            // Показывать сообщение если это клиент
                            if (ApplicationContext.Current.ApplicationType == ApplicationType.WinFormsClient)
                            {
                                // Only the WinForms client also passes the text to ErrorHelper,
                                // wrapped in a new Exception carrying the same message.
                                ErrorHelper.LogError(res.PrintErrorMessage, new Exception(res.PrintErrorMessage));
                            }
                        }
                    }
                }
            }
        }

        #region Загрузка файлов на клиент из базы
        /// <summary>
        /// Loads the file the view asks for (<paramref name="args"/>) to the client: its body, which <paramref name="getFile"/>
        /// gives, is written to the path the view chose and the file is opened.
        /// </summary>
        public static void LoadFile(ISimplePresenter presenter, IBaseSvodView view, Allabex.Svod.Views.UI.Dictionary.Abstract.LoadFileEventArgs args,
            Func<IBackgroundHandler, Allabex.Svod.Views.UI.Dictionary.Abstract.LoadFileEventArgs, byte[]> getFile)
        {
            // The bytes from getFile are written inside the background command, and
            // File.WriteAllBytes creates or overwrites PathToSave. If getFile returns null,
            // WriteAllBytes throws ArgumentNullException inside the command. The file is opened
            // only when the command completes with Success.
            presenter.BeginBackgroundCommand(string.Format("Загрузка файла '{0}'...", args.FileName),
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            File.WriteAllBytes(args.PathToSave, getFile(bgHandler, args));
                            return true;
                        })
                    .OnCompleted((s2, e2) =>
                        {
                            if (e2 == CompleteState.Success)
                                view.OpenUserFile(args.PathToSave);
                        })
                    .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e3)),
                null);
        }


        /// <summary>
        /// Общий метод загрузки файла на клиента - запускается из всех представлений очень похожим образом
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="view"></param>
        /// <param name="args"></param>
        public static void LoadFile(ISimplePresenter presenter, IBaseSvodView view, List<SvodLoadFileArguments> args)
        {
            // A null or empty list shows an information box and starts no background work.
            if (args != null && args.Any())
            {
                // The status text names the file when exactly one is requested; with several it is
                // generic.
                presenter.BeginBackgroundCommand(args.Count == 1 ? string.Format("Загрузка файла '{0}'...", args.First().FileName) : "Загрузка файлов",
                                                 BghInViewContextBuilder.FromBackgroundCommand(
                                                     (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                                         {
                                                             result = null;
                                                             // All files load in one command, in list order,
                                                             // against the presenter's DataSource. An exception
                                                             // on one file stops the loop, so later files in the
                                                             // list are not loaded.
                                                             args.ForEach(arg =>
                                                                          ModelUtils.LoadAndSaveFile(bgHandler,
                                                                                                     presenter.DataSource,
                                                                                                     arg));
                                                             return true;
                                                         })
                                                     .OnCompleted((s2, e2) =>
                                                        {
                                                            // Просмотр результата
                                                            if (e2 == CompleteState.Success)
                                                            {
                                                                // For one file, the web client opens the path
                                                                // without checking it, while the desktop first
                                                                // checks File.Exists and shows an error box if the
                                                                // file is absent. For several files, only a success
                                                                // box is shown and nothing is opened.
                                                                if (args.Count == 1)
                                                                {
                                                                    // Открыть звпрошенный файл - уточнить его местонахождение 
                                                                    if (SvodApplication.IsWebClient)
                                                                    {
                                                                        view.OpenUserFile(args.First().PathToSave);
                                                                    }
                                                                    else if (File.Exists(args.First().PathToSave))
                                                                    {
                                                                        view.OpenUserFile(args.First().PathToSave);
                                                                    }
                                                                    else
                                                                    {
                                                                        ChooseBox.Show(string.Format("Не удалось загрузить файл '{0}'", args.First().FileName), "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    ChooseBox.Show("Файлы успешно сохранены", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                                                                }
                                                            }
                                                        })
                                                        .OnProgress(OnProgress)
                                                        .OnFailed((s3, e3) =>
                                                            {
                                                                Tasks.SaveAndShowSvodError("Ошибка при загрузке файла", e3);
                                                            })
                );
            }
            else
            {
                ChooseBox.Show("Не указаны файлы для загрузки", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
            }
        }
        #endregion
        
        /// <summary>
        /// Внутренности таймера, проверяющего наличие сообщения о состоянии операции в БД.
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="simplePresenter"></param>
        /// <param name="dataSource"></param>
        /// <param name="killTimerMethod"></param>
        /// <param name="guid"></param>
        public static void ShowProgressMessageByTimer(Timer timer, ISimplePresenter simplePresenter, DataSource dataSource, Action<Timer> killTimerMethod, Guid guid)
        {
            // On the web client, or with a null presenter, the method returns without calling
            // killTimerMethod, so the timer is not stopped here.
            if (SvodApplication.IsWebClient)
            {
                return;
            }
            if (simplePresenter == null)
            {
                return;
            }
            // The model's EntityID serves as the running-operation check: while it is set, the
            // message is polled; once it or the model is null, the timer is handed to
            // killTimerMethod.
            var context = simplePresenter.SimpleModel; // Контекст здесь - это Модель!
            if (context != null && context.EntityID != null)
            {
                // The dataSource argument wins, and the model's DataSource is used only when it is
                // null. The message is read from the database by the operation's guid with no
                // background handler.
                var message = LoadDataModel2.GetStrProgressMessage(null, guid, new LoadDataContext2(dataSource ?? context.DataSource)); // Выгружаем сообщение о состоянии асинхронно запущенной операции из базы по ключу (по Call ID)
                var view = simplePresenter.View;
                var viewContext = simplePresenter.ViewContext;
                // The message is shown only when the presenter has both a view and a view context
                // and the message is not empty. The progress value is always 0, so only the text
                // changes.
                if (view != null && viewContext != null && !string.IsNullOrEmpty(message))
                {
                    ModelUtils.ShowBgState(viewContext.BackgroundHandler, 0, message);
                }
            }
            else // Ключа нет - убиваем таймер
            {
                // killTimerMethod is optional; when it is null, the timer keeps firing and keeps
                // finding no key.
                if (killTimerMethod != null)
                {
                    killTimerMethod(timer);
                }
            }
        }

        /// <summary>
        /// Export runs in its own presenter: an identifier for entityID carrying the given object
        /// links is resolved into BaseDictionaryExportPresenter2 within a Prerender frame. Opening
        /// starts with a null argument, and nothing is returned to the caller.
        /// </summary>
        public static void ExportSystemDictionary(DataSource dataSource, string entityID, List<int> objectLinks)
        {
            var outcomeIdentifier = new BaseDictionaryExportIdentifier2(entityID) { Links = objectLinks };
            var presenter = DomainProvider.ResolvePresenter<BaseDictionaryExportPresenter2>(dataSource, outcomeIdentifier,
                                                                        new FrameContext(FrameType.Prerender));
            presenter.BeginOpen(null);
        }
    }
}
