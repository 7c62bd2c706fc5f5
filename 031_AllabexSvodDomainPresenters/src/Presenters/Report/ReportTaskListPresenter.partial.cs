/*
 * Turns report task list view events into background work: each handler builds a BackgroundAction
 * and passes it to ExecuteAction. The work lambda calls the models on a worker, and the
 * completion, error and cancel callbacks update the view. Locals declared before an action are
 * captured by both the worker lambda and the completion lambda, which is how results and flags
 * move between them. Several handlers freeze the navigation presenter before they start and
 * unfreeze it in their callbacks, so each path out of such an action has to unfreeze it. Group
 * operations are sent to a result handler by operation code, and the type of bgHandler.Result
 * depends on that code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.Calculation;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DataAccess.Adapters.Generic.Old;
using Allabex.Core.DataAccess.Command;
using Allabex.Core.DataAccess.ObjectContext;
using Allabex.Core.DataAccess.Provider;
using Allabex.Core.DataAccess.SqlParameterExtensions;
using Allabex.Core.DataGridSupport.BasicColumns;
using Allabex.Core.DataGridSupport.Grid;
using Allabex.Core.DataGridSupport.Helpers.Sorting;
using Allabex.Core.DataGridSupport.Items;
using Allabex.Core.DataGridSupport.Items.Abstract;
using Allabex.Core.DataGridSupport.TestHelpers;
using Allabex.Core.Update.ExceptionHandlers;
using Allabex.Core.Utils;
using Allabex.CellConvert.Excel;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs.Abstract;
using Allabex.Core.DataAccess.Grouping;
using Allabex.Core.DataAccess.OrderBy;
using Allabex.Core.DataAccess.OrderBy.Interfaces;
using Allabex.Core.DataAccess.Sorting;
using Allabex.Core.DataGridSupport;
using Allabex.Core.DataGridSupport.Editing;
using Allabex.Core.DataGridSupport.Helpers;
using Allabex.Core.DataGridSupport.FieldEnablingProvider;
using Allabex.Core.DataGridSupport.Messages;
using Allabex.Core.DataGridSupport.Messages.HelperObjects;
using Allabex.Core.Reporting;
using Allabex.Core.Reporting.TableData;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Core.ReportGenerator.Events;
using Allabex.Core.ReportGenerator.ReportSettings;
using Allabex.Core.ReportGenerator.ReportSettings.DataSource;
using Allabex.Core.ReportGenerator.Simple;
using Allabex.Core.ReportGenerator.Simple.Lis;
using Allabex.Core.ReportGenerator.Simple.Rtf;
using Allabex.Core.Update.ExceptionHandlers;
using Allabex.Core.Utils;
using Allabex.Core.Cache;
using Allabex.Core.DataAccess.Adapters.Generic.Old;
using Allabex.Core.DataAccess.ObjectContext;
using Allabex.Core.DataAccess.Provider;
using Allabex.Core.DataAccess.SqlParameterExtensions;
using Allabex.Core.Update.ExceptionHandlers;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers.Abstract.UIHandlers;
using Allabex.Core.DomainControllers.Intefaces;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Aspects;
using Allabex.Core.DataAccess.Grouping;
using Allabex.Core.DataAccess.OrderBy;
using Allabex.Core.DataAccess.OrderBy.Interfaces;
using Allabex.Core.DataAccess.Sorting;
using Allabex.Core.DataGridSupport;
using Allabex.Core.Reporting;
using Allabex.Core.Reporting.Enums;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportGenerator.Events;
using Allabex.Core.ReportGenerator.MarkSimpleEngine.TmplMark;
using Allabex.Core.ReportGenerator.MarkSimpleEngine.TmplMark.Common;
using Allabex.Core.Utils;
using Allabex.Core.DataGridSupport.Helpers.FixedCells.Abstract;
using Allabex.Core.DataGridSupport.Helpers.Grid;
using Allabex.Core.DataGridSupport.Helpers.Sorting;
using Allabex.Core.DataGridSupport.Messages;
using Allabex.Core.DataGridSupport.Messages.HelperObjects;
using Allabex.Core.DataGridSupport.TypedColumns;
using Allabex.Core.DataGridSupport.TypedColumns.EditSettings;
using Allabex.Core.Reporting;
using Allabex.Core.Reporting.ReportService.Abstract;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportGenerator.Events;
using Allabex.Core.ReportGenerator.ReportSettings;
using Allabex.Core.ReportGenerator.ReportSettings.DataSource;
using Allabex.Core.ReportGenerator.Simple;
using Allabex.Core.ReportGenerator.Simple.Lis;
using Allabex.Core.ReportGenerator.Simple.Rtf;
using Allabex.Core.ReportGenerator.MarkSimpleEngine.TmplMark.Common;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.UIHandlers;
using Allabex.Core.DomainControllers.Grid.Providers;
using Allabex.Core.DomainControllers.Intefaces;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Commands;
using Allabex.Core.DomainModels.Commands.Abstract;
using Allabex.Core.DomainModels.FilterContexts.Abstract;
using Allabex.Core.DomainModels.Forking;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Validation;
using Allabex.Core.ExchangeFileGenerator;
using Allabex.Core.Multithreading;
using Allabex.Core.Update.ExceptionHandlers;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Grid;
using Allabex.Core.Views.Validation;
using Allabex.Core.DataAccess.Adapters.Generic.New.Employee;
using Allabex.Core.DataAccess.Command.QueryBookmark;
using Allabex.Core.Logging;
using Allabex.Smeta.SvodIntegration;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Import;
using Allabex.Svod.DomainModels.Export;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ExportMappings;
using Allabex.Svod.DomainObjects.ExportMappings.Abstract;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.Utils;
using Allabex.Reports.DomainControllers.Presenters.ReportViewer;
using Allabex.Reports.DomainModels;
using Allabex.Webservice.Lib;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DataAccess;
using Allabex.Svod.DataAccess.Import;
using Allabex.Svod.Material;
using Allabex.Svod.Update;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.ViewEvents.BudgetHierarchy;
using Allabex.Svod.Views.ViewEvents.Constants;
using Allabex.Svod.Views.ViewEvents.MailMessages;
using Allabex.Svod.Views.ViewEvents.Options;
using Allabex.Svod.Views.ViewEvents.Registers;
using Allabex.Svod.Views.ViewEvents.Journals;
using Allabex.Reports.DomainObjects.Common;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Utils.Excel;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Import;
using Allabex.Svod.Views.ViewEvents.Services;
using Allabex.Svod.Views.ViewEvents.Import;
using Allabex.Svod.DomainModels.Assign.CustomRights;
using Allabex.Svod.DomainModels.Assign.CustomRights.MainAdmin;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI;
using System.Data;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Import;
using Allabex.Svod.Views.UI.Import.Abstract;
using Allabex.Svod.Utils;
using Allabex.Core.Update.Files;
using Allabex.Core.Update.Files.FileGroups;
using Allabex.Svod.Test.Element.TestCase;
using Allabex.Core.Views.Abstract;


 namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Список заданий в отчетах.
    /// </summary>
    public partial class ReportTaskListPresenter
    {
        #region Загрузка свойств отчета
        /// <summary>
        /// Загрузка свойств отчета (фоном).
        /// </summary>
        private static bool LoadPropertiesOnBackground(IBackgroundHandler bgHandler, out object result, params object[] parameters)
        {
            // The out parameter has to be assigned on every path, and this loader returns no
            // payload, so the handler's result stays null.
            result = null;

            // Blocks the worker thread for one second and then reports success, without reading
            // any report data.
            Thread.Sleep(1000);

            return true;
        }

        void LoadPropertiesAction_OnComplete(object s, CompleteState e)
        {
            // The CompleteState argument is not inspected, so any completion ends with navigation
            // unfrozen.
            TryUnFreezeNavigationPresenter();
        }

        void LoadPropertiesAction_OnError(object sender, Exception e)
        {
            // Navigation is released before the error is shown and logged, so the error path does
            // not leave the list frozen.
            TryUnFreezeNavigationPresenter();
            ErrorHelper.ShowAndLogError(e.Message, e);
        }
        #endregion

        /// <summary>
        /// Обновление проверки целостности данных.
        /// </summary>
        void RefreshCheckStateAction_OnComplete(object s, CompleteState e)
        {
            // As with loading properties, the completion state is ignored and the only effect is
            // releasing navigation.
            TryUnFreezeNavigationPresenter();
        }

        /// <summary>
        /// Ошибка при обновлении проверки целостности данных.
        /// </summary>
        void RefreshCheckStateAction_OnError(object sender, Exception e)
        {
            // Unfreezes first and then reports the exception message, with the full exception
            // going to the log.
            TryUnFreezeNavigationPresenter();
            ErrorHelper.ShowAndLogError(e.Message, e);
        }

        /// <summary>
        /// Обновление проверки целостности данных (фоном).
        /// </summary>
        private static bool RefreshCheckStateOnBackground(IBackgroundHandler bgHandler, out object result, object[] parameters)
        {
            // Same pattern as the properties loader: a null result, a one-second block on the
            // worker, then success.
            result = null;

            Thread.Sleep(1000);

            return true;
        }

        /// <summary>
        /// Ошибка фоновой операции.
        /// </summary>
        private static void OnBackgroundError(object s3, Exception e3)
        {
            // Only reports and logs the exception. It does not touch navigation or the view,
            // unlike the action-specific error handlers above.
            ErrorHelper.ShowAndLogError(e3.Message, e3);
        }

        /// <summary>
        /// Ошибка при обновлении.
        /// </summary>
        private static void OnRefreshError(object s3, Exception e3)
        {
            // Identical in effect to OnBackgroundError: the message is shown and the exception is
            // logged, with no view or navigation cleanup.
            ErrorHelper.ShowAndLogError(e3.Message, e3);
        }

        /// <summary>
        /// Преобразование строки в ссылку.
        /// </summary>
        private static int ParseLink(string l)
        {
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for
            // non-numeric text or OverflowException beyond the int range; for example, "42" gives
            // 42 and "4x" throws.
            return Convert.ToInt32(l);
        }

        /// <summary>
        /// Преобразование строки в ссылку при проверке.
        /// </summary>
        private static int ParseCheckStateLink(string l)
        {
            // Same conversion rules as ParseLink: null gives 0, and malformed or out-of-range text
            // throws.
            return Convert.ToInt32(l);
        }

        /// <summary>
        /// Перезагрузка списка после завершения операции.
        /// </summary>
        private void ReloadAction_OnComplete(object s2, CompleteState e2)
        {
            // The completion state e2 is not checked, so the list is reloaded from the current
            // DataSource whatever way the action ended.
            Reload(DataSource, null, true);
        }

        /// <summary>
        /// Ошибка при перезагрузке списка.
        /// </summary>
        private static void ReloadAction_OnError(object s3, Exception e3)
        {
            // Reports and logs the error only; no reload is attempted after a failure.
            ErrorHelper.ShowAndLogError(e3.Message, e3);
        }

        #region Групповые операции

        /// <summary>
        /// Ошибка групповой операции.
        /// </summary>
        private void OnGroupOperationError(object s3, Exception e3)
        {
            // The view leaves its group-operation state before the error dialog, so its controls
            // are restored even when the operation throws.
            View.AfterGroupOperation();
            ErrorHelper.ShowAndLogError(e3.Message, e3);
        }

        /// <summary>
        /// Групповая операция выполнена.
        /// </summary>
        void groupOperationAction_OnComplete(object s, CompleteState e)
        {
            // Runs first for every completion state, so the view is restored whether or not the
            // save processing below happens.
            View.AfterGroupOperation();

            // On an Error state, the pending save data is cleared and the task list is reloaded
            // instead of raising OnSaved; the return keeps save processing from running with a
            // failed result.
            if (e == CompleteState.Error)
            {
                SimpleModel.ClearSaveData();
                OnReloadTaskList(null, null);
                return;
            }

            // If the sender is not an IBackgroundHandler, or its Result is not a SvodSaveResult,
            // saveResult stays null and OnSaved still runs with a null SaveResult.
            IBackgroundHandler handler = s as IBackgroundHandler;

            SvodSaveResult saveResult = null;

            if (handler != null)
            {
                saveResult = handler.Result as SvodSaveResult;
            }

            //Запускаем обработку о сохранении
            ((SimplePresenter<IReportTaskListView>)this).OnSaved(View, new SaveCompleteEventArgs
                {
                    OutcomeInfo = SimpleModel,
                    CompleteState = CompleteState.Ok,
                    SaveResult = saveResult,
                });
        }

        /// <summary>
        /// Ошибка.
        /// </summary>
        void groupOperationAction_OnError(object sender, Exception e)
        {
            // Unlike OnGroupOperationError, this handler does not call View.AfterGroupOperation;
            // it shows and logs the error, then releases navigation.
            ErrorHelper.ShowAndLogError(e.Message, e);

            TryUnFreezeNavigationPresenter();
        }
        #endregion

        #region Открытие отчета
        void OnOpenReport(OpenReportEventArgs2 args)
        {
            // Navigation is frozen before the rights check starts and unfrozen in the action's
            // error and cancel handlers, and before the warning box. The access path hands control
            // to OnOpenReport2.
            TryFreezeNavigationPresenter();

            // The saved form link is read from the row on the UI thread before the action starts,
            // so the worker lambda captures only an int and does not read the row.
            int savedFormLink = SimpleModel.GetSavedFormLink(args.Row);

            // Both locals are written by the worker and read by the completion callback. Their
            // defaults mean "no access, empty message" if the worker returns early.
            bool access = false;
            string message = String.Empty;

            BackgroundAction action = new BackgroundAction((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                result = null;

                // The rights lookup runs on the worker and receives the background handler along
                // with the saved form link.
                ObjectRights rights = SimpleModel.GetFormRights(bgHandler, savedFormLink);

                // Only exclusive opening requires write rights. For example, Exclusive true with
                // AllowWrite false sets the message and returns true with access still false, so
                // the completion shows the warning; a non-exclusive request skips this check.
                if (args.Exclusive && !rights.AllowWrite)
                {
                    message = "Статус отчета не позволяет открыть его в монопольном режиме";
                    return true;
                }

                // Access is set only after the exclusive-mode check has passed or been skipped.
                access = true;

                return true;
            }, (s3, e3) =>
                                {
                                    // Error callback: navigation is released and the exception is
                                    // reported, so OnOpenReport2 is not reached.
                                    TryUnFreezeNavigationPresenter();
                                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                                },
                                s4 =>
                                {
                                    // Cancel callback: navigation is released and the report is
                                    // not opened.
                                    TryUnFreezeNavigationPresenter();
                                    return false;
                                }, (s2, e2) =>
                                {
                                    if (access)
                                    {
                                        OnOpenReport2(args);
                                        return;
                                    }

                                    TryUnFreezeNavigationPresenter();
                                    ChooseBox.Show(message, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                                });
            // ExecuteAction starts the rights check; the report itself is opened only later, from
            // the completion callback.
            this.ExecuteAction(action);
        }
        #endregion

        #region Загрузка сертифкатов
        void OnGetSertificates(BackgroundAction backgroundAction, List<int> savedFormLinks)
        {
            // The presenter reference is captured for the model lookup on the worker and is later
            // passed to ReportCalculationsPresenter.SignReports.
            var presenter = this as ISimplePresenter;
            IBaseSvodView view = this.View;
            // Filled by the worker and read by the completion callback, which reads its Protocol
            // and both tables of its OutputDataSet.
            SvodSaveResult getSertificatsResult = null;

            BackgroundAction action =
                new BackgroundAction(
                    (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
            {
                result = null;

                // EdsModel is resolved from the presenter's DataSource inside the worker, so the
                // lookup and the certificate query both run off the UI thread.
                var model =  SimpleModelProvider.ResolveModel<EdsModel>(presenter.DataSource);

                getSertificatsResult = model.GetSertificates(savedFormLinks);

                return true;
            },  (s2, e2) =>
                          {
                              // The protocol is shown only when it is not null, DBNull or empty.
                              if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(getSertificatsResult.Protocol))
                              {
                                  ((IShowProtocol)view).ShowProtocol(getSertificatsResult.Protocol);
                              }

                              // The second table of the output set holds rows with an ERROR
                              // column; the filter keeps the rows whose ERROR is not an empty
                              // string.
                              DataTable df = getSertificatsResult.OutputDataSet.Tables[1];

                                  DataRow[] rows = df.Select("ERROR<>''");

                                  //Если есть ошибки - показываем их
                                  if (rows.Length > 0 && string.IsNullOrEmpty(getSertificatsResult.Protocol))
                                  {
                                      // The error table is shown only when there is no protocol.
                                      // For example, 2 error rows with a non-empty protocol show
                                      // just the protocol. The dictionary gives display captions
                                      // for the SAVED_FORM_NAME and ERROR columns.
                                      view.ShowTable(rows.CopyToDataTable(),
                                                     new Dictionary<string, String>
                                                         {
                                                             { "SAVED_FORM_NAME", "Форма" },
                                                             { "ERROR", "Ошибка" }
                                                         },
                                                     "Ошибки");
                                  }

                              // The first table of the output set holds the certificate rows that
                              // are passed on for signing.
                              DataTable dt = getSertificatsResult.OutputDataSet.Tables[0];
                              
                              //Если есть сертификаты - подписываем
                                  if (dt.Rows.Count > 0)
                                  {
                                      // Signing starts only when at least one certificate row came
                                      // back; an empty table skips it silently.
                                      ReportCalculationsPresenter.SignReports(presenter, dt);
                                  }
                          });

            this.ExecuteAction(action);
        }
        #endregion

        #region Удалить подписи отчетов


        void OnUnSignReport(BackgroundAction backgroundAction, List<int> savedFormLinks)
        {
            // Both locals are set on the worker and read in the completion callback. canDelete
            // starting as false means a failed option read leads to the denial message path.
            SvodSaveResult res = null;
            bool canDelete = false;

            BackgroundAction action =
                new BackgroundAction((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                {
                    result = null;

                    // Reads the numeric option EDS_SIGN_NO_DELETE with a null default, so an unset
                    // option comes back as null.
                    decimal? cannotDelete = LoadDataModel.GetNumericOption(this.DataSource, "EDS_SIGN_NO_DELETE", null);

                    // Administrators and local administrators bypass the option entirely.
                    bool a = SvodApplication.CurrentUser.IsAdministrator || SvodApplication.CurrentUser.IsLocalAdmin;

                    // Removing signatures is allowed for admins, or when the option is null,
                    // DBNull or 0. For example, a regular user with the option set to 1 gets
                    // canDelete false, and UnsignData is never called.
                    canDelete =  (a ||
                                  Allabex.Core.Utils.Utils.IsNullOrDBNull(cannotDelete) || cannotDelete == 0);

                    if (canDelete)
                    {
                        // The EDS model is resolved only on the allowed path, so a denied request
                        // does not touch it.
                        var model = this.SimpleModel.ResolveSimpleModel<EdsModel>();
                        res = model.UnsignData(savedFormLinks);
                    }
                    return true;
                }, (s2, e2) =>
                {
                    // When allowed, any protocol is shown and the list is reloaded. When denied, a
                    // fixed denial text is shown through the protocol view and no reload happens.
                    if (canDelete)
                    {
                        if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(res.Protocol))
                        {
                            this.View.ShowProtocol(res.Protocol);
                        }

                        // The reload makes the list show the changed signature state after
                        // unsigning.
                        this.BeginReload();
                    }
                    else
                        this.View.ShowProtocol("Снятие подписи запрещено");
                });

            this.ExecuteAction(action);
        }
        #endregion

        #region OpenExcelClientAction
        void OnOpenExcelClient(Allabex.Svod.Views.UI.Report.IReportTaskListView sender, OpenExcelClientEventArgs args)
        {
            // The context is created on the UI thread, filled by the worker with the template
            // path, data file names, form codes, web address and save folder, then handed to the
            // view on completion.
            OpenExcelClientContext excelContext = new OpenExcelClientContext();

            BackgroundAction action = new BackgroundAction((IBackgroundHandler bgHandler, out object result, object[] arguments) => 
            {
                result = null;

                // The template path is derived from the view's ExcelClientPath; an empty result
                // makes the whole action a no-op that ends in a warning.
                excelContext.ExcelClientFileName = this.SimpleModel.GetExcelClientTemplatePath(this.View.ExcelClientPath);

                Loggers.Main.InfoFormat("[OnOpenExcelClient] excelTemplatePath = {0}", excelContext.ExcelClientFileName);
                // An empty template path returns success early with no data files written; the
                // completion callback sees the empty name and shows the warning.
                if (String.IsNullOrEmpty(excelContext.ExcelClientFileName))
                {
                    return true;
                }


                // For each selected report, the data is loaded, written to a file by the view, and
                // its file name and form code are recorded under the saved form link.
                foreach (int savedFormLink in args.SavedFormLinks)
                {
                    
                    //Получаем datatable с данными
                    DataTable dt = LoadDataModel.GetDataForExcelClient(this.DataSource, savedFormLink, new LoadDataContext(false));
                    
                    //Записываем датасет в файл и запоминаем имя файла
                    string fileName = sender.SaveExcelClientData(dt, excelContext.ExcelClientFileName);
                    
                    // A link that appears twice in SavedFormLinks has its data written twice, but
                    // only the first file name is kept. For example, link 7 listed twice gives two
                    // SaveExcelClientData calls and a single DataFileNames[7].
                    if (!excelContext.DataFileNames.ContainsKey(savedFormLink))
                    {
                        excelContext.DataFileNames.Add(savedFormLink, fileName);
                    }

                    // The web address is read only when the platform is not in direct-working
                    // mode, and it is re-read with the same option on every loop pass.
                    if (!CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationSection.IsDirectWorking)
                    {
                        excelContext.WebUrl = LoadDataModel.GetStringOption(this.DataSource, "EXPORT_SVOD_WEB");
                    }
                    
                    // Each link gets at most one form code. If no task row matches the link, no
                    // code is stored for it.
                    if (!excelContext.FormCodes.ContainsKey(savedFormLink))
                    {
                        DataRow row = SimpleModel.GetTaskRowBySavedFormLink(savedFormLink);
                        if (row != null)
                        {
                            // The FORM_CODE cell is converted to text and trimmed before it is
                            // stored.
                            string code = row["FORM_CODE"].ToString().Trim();
                            excelContext.FormCodes.Add(savedFormLink, code);
                        }
                    }
                }

                //Получаем значения опций
                List<string> reqOptions = new List<string>
                               {
                                   "EXCEL_CLIENT_SAVE_FILE_DIR"
                               };
                // The options are read once after the loop, not per report; only
                // EXCEL_CLIENT_SAVE_FILE_DIR is requested.
                DataTable dtOptions = LoadFormDataModel.GetCalculatedOptionsValues(this.DataSource, reqOptions, new LoadDataContext(false));
                    
                // A missing option yields an empty string, which leaves SaveDir unset and creates
                // no folder.
                string saveDir = SvodOptionsModel2.GetStringValue(dtOptions, "EXCEL_CLIENT_SAVE_FILE_DIR", String.Empty);
                if (!String.IsNullOrEmpty(saveDir))
                {
                    excelContext.SaveDir = saveDir;
                    // The folder is created on the worker before the view receives the context.
                    PathHelper.CreateDirectory(excelContext.SaveDir);
                }

                return true;
            }, this, (s3, e3) =>
            {
                // Completion: with no template path the user gets a warning and the view is not
                // given the context.
                if (String.IsNullOrEmpty(excelContext.ExcelClientFileName))
                {
                    ChooseBox.Show("Не удалось найти excel-клиент", "Внимание", ChooseBoxButtons.Ok,
                                            ChooseIcons.Warning);
                    return;
                }

                // The view receives the filled context only on the success path.
                sender.AfterLoadExcelClientData(excelContext);
            });
        
        // All file writing happens inside the action; nothing is written before ExecuteAction runs
        // it.
        this.ExecuteAction(action);
        
        }
        #endregion

        #region OnLoadBudgetsDictionary

        /// <summary>
        /// Загрузка компонента "Бюджеты".
        /// </summary>
        void OnLoadBudgetsDictionary(IReportTaskListView obj, LoadBudgetsDictionaryEventArgs args) 
        {
            // No completion callback is passed, so the budget table reaches the caller only
            // through args.Budgets, which is assigned on the worker thread.
            BackgroundAction action =
            new BackgroundAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    DataTable financeSources = LoadDataModel.GetBudgetsDictionary(this.DataSource, new LoadDataContext(false));
                    args.Budgets = financeSources;

                    return true;
                });

            this.ExecuteAction(action);
        }
        #endregion

        #region OnLoadOrganizationsDictionary

        /// <summary>
        /// Загрузка компонента "Организации".
        /// </summary>
        void OnLoadOrganizationsDictionary(IReportTaskListView obj, LoadOrganizationsDictionaryEventArgs args)
        {
            // Same shape as the budget loader, with args.Date passed to the query; the table comes
            // back only through args.Organizations.
            BackgroundAction action =
            new BackgroundAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    DataTable dt = LoadDataModel.GetOrganizationsDictionary(this.DataSource, args.Date, new LoadDataContext(false));
                    args.Organizations = dt;

                    return true;
                });

            this.ExecuteAction(action);
        }
        #endregion

        #region OnLoadStatusesRights

        /// <summary>
        /// Загрузка прав доступа к форме для выбранного периода.
        /// </summary>
        void OnLoadStatusesRights(IReportTaskListView obj, LoadStatusesRightsEventArgs args)
        {
            // Navigation is frozen here and released in the completion callback below.
            TryFreezeNavigationPresenter();

            // Captured so that the worker can store the rights table and the completion callback
            // can publish it.
            DataTable dt = null;

            BackgroundAction action =
            new BackgroundAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The query uses the current user's link and timestamp together with the
                    // budget and organization links from args; the argument after the user link is
                    // passed as null.
                    result = null;

                    //передаю данные о org_lnk и bud_lnk в DataTable
                    dt = LoadDataModel.GetFormStatusesTotalRights(this.DataSource, SvodApplication.CurrentUser.UserLink, null, args.BudgetLink, args.OrganizationLink ,SvodApplication.CurrentUser.UserTimeStamp, new LoadDataContext(false));

                    return true;
                }, (s2, e2) =>
                            {
                                // Navigation is unfrozen before args.Rights is set, so the rights
                                // table is published after the list becomes usable again.
                                TryUnFreezeNavigationPresenter();
                                args.Rights = dt;

                            });

            this.ExecuteAction(action);
        }
        #endregion

        #region OnLoadFormsFilter

        /// <summary>
        /// Загрузка списка форм.
        /// </summary>
        void OnLoadFormsFilter(IReportTaskListView obj, LoadBudgetsDictionaryEventArgs args)
        {
            // Reuses LoadBudgetsDictionaryEventArgs: the forms table is stored in its Budgets
            // property, so callers read forms from args.Budgets.
            BackgroundAction action =
            new BackgroundAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // The query runs on the worker with a fresh LoadDataContext(false), as in the
                    // other dictionary loaders.
                    DataTable financeSources = LoadDataModel.GetFormsTables(this.DataSource, new LoadDataContext(false));
                    args.Budgets = financeSources;

                    return true;
                });

            this.ExecuteAction(action);
        }
        #endregion

        #region OnLoadCacheReports

        /// <summary>
        /// Загрузка списка отчетов из кэша.
        /// </summary>
        void OnLoadCacheReports(IReportTaskListView obj)
        {
            // Freezes navigation; the completion callback releases it after the reports are passed
            // to the view.
            TryFreezeNavigationPresenter();

            DataTable reports = null;

            BackgroundAction action =
            new BackgroundAction(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // The cache report table is fetched on the worker and kept in the captured
                    // local for the completion callback.
                    reports = SimpleModel.GetCacheReports();

                    return true;
                }, (s2, e2) =>
                            {
                                // Unfreezes first, then gives the view the loaded table; reports
                                // stays null if the worker stored nothing.
                                TryUnFreezeNavigationPresenter();

                                View.AfterLoadCacheReports(reports);
                            });

            this.ExecuteAction(action);
        }
        #endregion

        /// <summary>
        /// Групповые операции
        /// </summary>
        /// <param name="view">Вид</param>
        /// <param name="args">Аргументы события</param>
        void OnReportListGroupOperation(IReportTaskListView view, ObjectGroupOperationEventArgs args)
        {
            // Only these four codes count as a manual start, and only for them does each callback
            // below call View.AfterGroupOperation.
            bool isGroupOperationManualStart = 
                args.OperationCode == "EXPORT_TO_WEB" ||
                args.OperationCode == "EXPORT_TO_BARS" ||
                args.OperationCode == "EXPORT_TO_86N" ||
                args.OperationCode == "TEST_CALC_RESULTS";

            // The cast selects the BackgroundAction overload that takes a delegate with a typed
            // bool result, which the model's GroupOperation fills through its out parameter.
            BackgroundAction action =
                new BackgroundAction(
                    (BackgroundActionDelegate<bool>)((BackgroundAction backgroundAction, out bool result, object[] parameters) =>
                    {
                        // The work itself is done by ReportGroupOperationModel, which receives the
                        // background action, the event args and this presenter.
                        return ReportGroupOperationModel.GroupOperation(backgroundAction, out result, args, this);
                    }),
                    (s3, e3) =>
                    {
                        // Error path: restores the view for manual-start codes, releases
                        // navigation, then reports the exception.
                        if (isGroupOperationManualStart)
                        {
                            View.AfterGroupOperation();
                        }
                        TryUnFreezeNavigationPresenter();
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                    },
                    s4 =>
                    {
                        // Cancel path: the same view and navigation cleanup as the error path,
                        // with no result handling.
                        if (isGroupOperationManualStart)
                        {
                            View.AfterGroupOperation();
                        }
                        TryUnFreezeNavigationPresenter();
                        return false;
                    },
                    (s2, e2) =>
                    {
                        // Success path: cleanup happens before any result handler runs, so a
                        // handler that opens a dialog finds the view already restored.
                        if (isGroupOperationManualStart)
                        {
                            View.AfterGroupOperation();
                        }
                        TryUnFreezeNavigationPresenter();

                        // Results are read from the sender; if it is not an IBackgroundHandler, no
                        // result handler runs at all.
                        IBackgroundHandler bgHandler = s2 as IBackgroundHandler;

                        if (bgHandler != null)
                        {
                            // The expected type of bgHandler.Result depends on the code. Each
                            // branch uses an as-cast, so a result of another type reaches the
                            // handler as null.
                            switch (args.OperationCode)
                            {
                                case "PRINT":
                                case "PRINT_PREVIEW":
                                    {
                                        // Both print codes yield a dictionary keyed by int with
                                        // string values, and the code is passed along so the
                                        // handler can tell print from preview.
                                        SerializableDictionary<int, string> printResults = bgHandler.Result as SerializableDictionary<int, string>;
                                        OnPrintCompleted(args.OperationCode, printResults);
                                    }
                                    break;
                                case "EXPORT":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnExportCompleted(reportLinks);
                                    }
                                    break;
                                case "CALCULATE_KS_INSIDE":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        // checkKS is true only when Additional is a
                                        // SerializableDictionary<string, object> holding a bool
                                        // under CHECK_KS. For example, the string "true" stored
                                        // under that key gives false.
                                        bool checkKS = args.Additional is SerializableDictionary<string, object> &&
                                                       ((SerializableDictionary<string, object>)args.Additional).ContainsKey("CHECK_KS") &&
                                                       ((SerializableDictionary<string, object>)args.Additional)["CHECK_KS"] is bool ?
                                                       (bool)((SerializableDictionary<string, object>)args.Additional)["CHECK_KS"] : false;
                                        OnCalculateResultsCompleted(reportLinks, checkKS);
                                    }
                                    break;
                                case "RESVOD":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnReSvodCompleted(reportLinks);
                                    }
                                    break;
                                // The four inside-document check codes share one handler, which
                                // receives the code to tell them apart.
                                case "CHECK_SUMS_DOCUMENT_INSIDE":
                                case "CHECK2":
                                case "CHECK3":
                                case "CHECK_INSIDE_FORMULA":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnCheckKSCompleted(reportLinks, args.OperationCode);
                                    }
                                    break;
                                // The four between-document check codes go to the outside handler,
                                // which also receives the code.
                                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                                case "CHECK4":
                                case "CHECK5":
                                case "CHECK_OUTSIDE_FORMULA":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnCheckOutsideKSCompleted(reportLinks, args.OperationCode);
                                    }
                                    break;
                                case "AUTOFILL":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnAutoFillCompleted(reportLinks);
                                    }
                                    break;
                                case "CREATE_AND_AUTOFILL":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnCreateAndAutofillCompleted(reportLinks);
                                    }
                                    break;
                                case "CONSOLIDATION":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnConsolidationCompleted(reportLinks);
                                    }
                                    break;
                                // Both delete codes return a dictionary of link lists keyed by
                                // string, and the code tells the handler which delete was run.
                                case "DELETE_REPORTS_FROM_LIST":
                                case "DELETE_REPORTS_FROM_RECYCLE":
                                    {
                                        Dictionary<string, List<int>> deleteResults = bgHandler.Result as Dictionary<string, List<int>>;
                                        OnDeleteReportsCompleted(deleteResults, args.OperationCode);
                                    }
                                    break;
                                // The three signature codes share one handler that receives the
                                // operation code.
                                case "EDS_SIGN":
                                case "EDS_INFO":
                                case "EDS_UNSIGN":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnEdsCompleted(reportLinks, args.OperationCode);
                                    }
                                    break;
                                case "RESTORE":
                                    {
                                        Dictionary<string, List<int>> restoreResults = bgHandler.Result as Dictionary<string, List<int>>;
                                        OnRestoreCompleted(restoreResults);
                                    }
                                    break;
                                // The three export codes match three of the manual-start codes;
                                // the handler receives the code to pick the export target.
                                case "EXPORT_TO_WEB":
                                case "EXPORT_TO_BARS":
                                case "EXPORT_TO_86N":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnExportReportsToWebCompleted(reportLinks, args.OperationCode);
                                    }
                                    break;
                                // This code returns a StringBuilder; its text is shown as a
                                // protocol, and a null result shows nothing.
                                case "ROUTE_SIGN_LIST":
                                    {
                                        StringBuilder sb = bgHandler.Result as StringBuilder;
                                        if (sb != null)
                                        {
                                            View.ShowProtocol(sb.ToString());
                                        }
                                    }
                                    break;
                                case "SHOW_COMMENTS":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnShowCommentsCompleted(reportLinks);
                                    }
                                    break;
                                case "SHOW_FILES":
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnShowFilesCompleted(reportLinks);
                                    }
                                    break;
                                // Handled like ROUTE_SIGN_LIST: a StringBuilder result is shown as
                                // a protocol when present.
                                case "TEST_CALC_RESULTS":
                                    {
                                        StringBuilder sb = bgHandler.Result as StringBuilder;
                                        if (sb != null)
                                        {
                                            View.ShowProtocol(sb.ToString());
                                        }
                                    }
                                    break;
                                default:
                                    // Any other code starting with STATUS_, in any letter case
                                    // (for example status_approved), goes to the status-change
                                    // handler; unmatched codes are ignored.
                                    if (args.OperationCode.StartsWith("STATUS_", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        List<int> reportLinks = bgHandler.Result as List<int>;
                                        OnChangeStatusCompleted(reportLinks);
                                    }
                                    break;
                            }
                        }
                    }
               );

            // The view is not told that the operation started; the callbacks above do all the
            // cleanup after it runs.
            this.ExecuteAction(action);
        }

        /// <summary>
        /// Загрузить журнал загрузки отчетов в кэш на сервере.
        /// </summary>
        void OnLoadJournalReportCache(IReportJournalCacheView sender, ReportJournalCacheEventArgs args)
        {
            // The app time and status code from args are passed as the argument list. The load
            // delegate fills the journal table through ReportTaskListModel.LoadJournalReportCache,
            // with sender as the view being loaded.
            this.BackgroundLoadData(new ArrayList { args.AppTime, args.StatusCode },
                    null, null,
                    sender, (backgroundAction, arguments, presenter, injectContext1) => presenter.SimpleModel.FillDataTable<ReportTaskListModel>(
                        backgroundAction, arguments, presenter, (model) => model.LoadJournalReportCache(presenter)));
        }
    }
}
