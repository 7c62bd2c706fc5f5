/*
 * Runs the analysis screen for a saved form, table or row, built on the shared dictionary
 * presenter template. On open and on reload it refreshes the forms tab list when a table was
 * analysed. On open only, a successful check also shows a message and closes the view. Background
 * commands expand one row, expand all collapsed rows or export to Excel; the view is unbound while
 * the model works and rebound afterwards. The print options dialog and dictionary row or group
 * pickers return through OnValuesSelected, which builds a print title or updates, stores and
 * reloads the analysis context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Презентер анализа формы/таблицы/строки
    /// </summary>
    public class ReportTableAnalysisPresenter : BaseDictionaryPresenterTemplate<IReportTableAnalysisView, ReportTableAnalysisModel>
    {
        #region Действия

        /// <summary>
        /// Действия после загрузки данных для View
        /// </summary>
        /// <param name="viewState">Состояние представления</param>
        public override void OnOpened(IViewState viewState)
        {
            // The base call runs first so the model is loaded before its outcome is checked;
            // passing true lets a successful analysis show the message and close the view.
            base.OnOpened(viewState);
            OnAnalyzeComplete(true);
        }

        /// <summary>
        /// Последействия после перезагрузки данных
        /// </summary>
        /// <param name="sender">Объект отправитель</param>
        /// <param name="args">Состояние перезагрузки</param>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            // Reload passes false, so a successful re-analysis refreshes the list but shows no
            // message and keeps the view open.
            base.OnReloaded(sender, args);
            OnAnalyzeComplete(false);            
        }

        /// <summary>
        /// Shared tail of open and reload. In table mode the forms tab list is refreshed unless
        /// UpdateReportList is explicitly false, because null counts as true through ?? true. The
        /// success message and close happen only when IsAnalysisSuccess and closeIfSuccess are both
        /// true, and web clients keep the view open.
        /// </summary>
        private void OnAnalyzeComplete(bool closeIfSuccess)
        {
            if (SimpleModel.OutcomeIdentifier.AnalyzeMode == ReportAnalyzeMode.Table)
            {
                //Таблица -> обновить таблицы на вкладке <Формы>
                if (SimpleModel.OutcomeIdentifier.UpdateReportList ?? true)
                {
                    // The task list presenter may not be found; a null result skips the refresh
                    // without error.
                    ReportTaskListPresenter listPresenter = ReportNavigationPresenter.FindTaskListPresenter();
                    if (listPresenter != null) 
                        listPresenter.UpdateListFromServer(new List<SavedFormOpenInfo>
                        {
                            new SavedFormOpenInfo
                            {
                                SavedFormLink = SimpleModel.OutcomeIdentifier.AnalysisContext.SavedFormLink,
                                DataSource = SimpleModel.DataSource
                            }
                        });
                }
            }

            if (SimpleModel.IsAnalysisSuccess)
            {
                if (closeIfSuccess)
                {
                    // The button choice is not read; the box only informs the user.
                    ChooseBox.Show("Контроль выполнен успешно", "Внимание", ChooseBoxButtons.Button1, ChooseIcons.Question);
                    if (!SvodApplication.IsWebClient)
                        View.CloseView();
                }
            }
        }

        /// <summary>
        /// Получить ключ вызываемого презентера
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // For PRINT_OPTIONS the current selection must be a SerializableDictionary holding
            // TMODE. That value is turned into a byte, cast to PrintOptionsMode and handed to a
            // modal PrintOptionsPresenter. Every other relation goes to the base lookup.
            var relationID = selectingViewEventArgs.RelationID;
            var currentSelect = selectingViewEventArgs.Current;
            
            if (relationID == "PRINT_OPTIONS")
            {
                // A missing TMODE key or a Current of another type throws here, before any dialog
                // opens.
                var mode = (PrintOptionsMode) Convert.ToByte(((SerializableDictionary<string, object>)currentSelect)["TMODE"]);
                // The relation id "PRINT_OPTIONS" set on this key is what OnValuesSelected matches
                // when the dialog returns its values.
                return new SelectablePresenterKey(typeof (PrintOptionsPresenter), "PRINT_OPTIONS", new PrintOptionsIdentifier
                {
                    Mode = mode
                },new FrameContext(Core.Views.Abstract.Frame.FrameType.Modal)
                {
                    CancelPolicy = CancelPolicy.Waiting,
                    FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                    {
                        Text = "Настройки печати "
                    }
                });
            }

            return base.GetSelectablePresenterKey(selectingViewEventArgs);    
        }
        #endregion

        #region Операции

        /// <summary>
        /// Вызов фоновой операции
        /// </summary>
        /// <param name="args">аргументы операции</param>
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            // Upper-casing makes operation codes match whatever their case; unknown codes fall
            // through to the base handler.
            switch (args.OperationCode.ToUpper())
            {
                case "EXPAND":
                    BeginBackgroundCommand("Детализация",
                                           BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result,
                                                                                          object[] parameters) =>
                                           {
                                               // The command body runs in a background handler, so
                                               // unbinding is posted to the main thread; both
                                               // OnCompleted and OnFailed rebind the view so the
                                               // grid is not left detached.
                                               MainThreadSynchronizationContext.Post(s => ((IBaseDictionaryViewInheritable) View).UnBindData(), null);

                                               // LEVEL from Additional fills the int argument that
                                               // EXPAND_ALL fills with a table index. Only the
                                               // first object link is detailed, and an empty
                                               // ObjectLinks throws here.
                                               SimpleModel.Detail(
                                                   bghandler,
                                                   Convert.ToInt32(((Dictionary<string, object>)args.Additional)["LEVEL"]),
                                                   args.ObjectLinks[0]);
                                               result = null;
                                               return true;
                                           }).OnCompleted((s2, e2) =>
                                                          {
                                                              ((IBaseDictionaryViewInheritable) View).BindData();
                                                              // The view's post-operation hook runs only on
                                                              // success here, but OnFailed calls it
                                                              // unconditionally before saving and showing the
                                                              // error.
                                                              if (e2 == CompleteState.Success)
                                                                  ((IBaseDictionaryViewInheritable) View).AfterBackgroundOperation(args);
                                                          }).OnFailed((s3, e3) =>
                                                                      {
                                                                          ((IBaseDictionaryViewInheritable) View).BindData();
                                                                          ((IBaseDictionaryViewInheritable) View).AfterBackgroundOperation(args);
                                                                          Tasks.SaveAndShowSvodError("Ошибка при детализации", e3);
                                                                      }));
                    break;
                case "EXCEL_EXPORT":
                {
                    // Additional must hold OPTIONS, STREAM and TITLE, and FILE_NAME is read later
                    // on desktop clients; a missing key throws before the background command
                    // starts.
                    var options = (DataTable) ((Dictionary<string, object>) args.Additional)["OPTIONS"];
                    var stream = (Stream) ((Dictionary<string, object>) args.Additional)["STREAM"];
                    var title = ((Dictionary<string, object>) args.Additional)["TITLE"].ToString();
                    OfficeUtils.TableSheetProperties sheetProperties = null;
                    var printTable = (DataTable) null;
                    List<string> visibleColumns = null;
                    
                    // Visible columns come from the first band of the view's grid settings, with
                    // keys upper-cased invariantly. If the settings are not GridSettings or have
                    // no bands, visibleColumns stays null and is passed to the model as null.
                    var modelGridSettings = ((IBaseDictionaryViewInheritable) View).GridSettings as Allabex.Core.DomainObjects.Settings.GridSettings;
                    if ((modelGridSettings != null) && (modelGridSettings.Band.Length > 0))
                    {
                        visibleColumns = modelGridSettings.Band[0].Column
                                                          .Where(c => c.visibility)
                                                          .Select(c => c.key.ToUpperInvariant())
                                                          .ToList();
                    }
                    // sheetProperties and printTable are captured by both lambdas: the background
                    // step fills them, and the completion step reads them and writes the file.
                    BeginBackgroundCommand("Подготовка данных к печати...",
                                           BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result,
                                                                                          object[] parameters) =>
                                           {
                                               result = null;
                                               // Sheet properties are built first because
                                               // GetPrintTable takes them as input.
                                               sheetProperties = SimpleModel.GetSheetProperties(title, options, visibleColumns);
                                               printTable = SimpleModel.GetPrintTable(options, sheetProperties);
                                               return true;
                                           }).OnCompleted((s2, e2) =>
                                                          {
                                                              // If either value was not produced, nothing is
                                                              // written. The stream is then closed and no
                                                              // RESULT entry is set.
                                                              try
                                                              {
                                                                  if ((printTable != null) && (sheetProperties != null))
                                                                  {
                                                                      // RESULT is set on the same args object the caller
                                                                      // passed in, so the caller can read that the export
                                                                      // succeeded.
                                                                      OfficeUtils.DataTable2Excel(printTable, stream, sheetProperties);
                                                                      stream.Close();
                                                                      args.SetAdditional("RESULT", "SUCCESS");

                                                                      // Desktop clients pass FILE_NAME to Process.Start to
                                                                      // open the exported file; web clients skip this.
                                                                      if (!SvodApplication.IsWebClient)
                                                                          System.Diagnostics.Process.Start(((Dictionary<string, object>)args.Additional)["FILE_NAME"].ToString()); //экспорт
                                                                  }
                                                              }
                                                              finally
                                                              {
                                                                  // The finally block also closes the stream when
                                                                  // DataTable2Excel throws.
                                                                  stream.Close();
                                                              }

                                                          }).OnFailed((s3, e3) =>
                                                                      {
                                                                          // A failure in the background step never reaches the
                                                                          // write, so the stream is closed here before the
                                                                          // error is saved and shown.
                                                                          stream.Close();
                                                                          Tasks.SaveAndShowSvodError("Ошибка при печати анализа формы/таблицы/строки", e3);
                                                                      }));
                    break;
                }
                case "EXPAND_ALL":
                    BeginBackgroundCommand("Загрузка данных",
                                           BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result,
                                                                                          object[] parameters) =>
                                           {
                                               MainThreadSynchronizationContext.Post(s => ((IBaseDictionaryViewInheritable) View).UnBindData(), null);

                                               // progress counts rows detailed across all tables;
                                               // the status line updates on every tenth row, e.g.
                                               // after 10, 20 and 30 rows.
                                               int progress = 0;
                                               // Each table is walked by index, and that index is
                                               // what Detail receives for rows of that table.
                                               for (var tableIdx = 0; tableIdx < SimpleModel.Outcome.Data.Tables.Count; tableIdx++)
                                               {
                                                   DataRow[] rows;
                                                   do
                                                   {
                                                       // The filter picks type 0 parent rows that are still
                                                       // collapsed and have a saved form link. The select
                                                       // is rerun after each pass because detailing can add
                                                       // new collapsed parents, and the do-while ends only
                                                       // when a pass finds no matching rows.
                                                       rows = SimpleModel.Outcome.Data.Tables[tableIdx].Select(@"type = 0 and is_parent_row is not null and is_parent_row=1 and expanded is not null and expanded=0 and link_saved_form is not null");
                                                       foreach (DataRow row in rows)
                                                       {
                                                           // The row id must convert to int; a null id throws
                                                           // and stops the whole expansion.
                                                           SimpleModel.Detail(bghandler, tableIdx, Convert.ToInt32(row["id"]));
                                                           progress++;
                                                           if (progress%10 == 0)
                                                               ModelUtils.ShowBgState(bghandler, 0,
                                                                                      string.Format("Детализировано записей: {0}",
                                                                                                    progress));
                                                       }
                                                   } while (rows.Any());
                                               }

                                               // No result object is produced; the outcome is only
                                               // the detailed model data the view rebinds to.
                                               result = null;
                                               return true;
                                           }).OnCompleted((s2, e2) =>
                                                          {
                                                              ((IBaseDictionaryViewInheritable)View).BindData();
                                                              // As with EXPAND, the post-operation hook runs only
                                                              // on success here, while OnFailed always calls it.
                                                              if (e2 == CompleteState.Success)
                                                                  ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
                                                          }).OnFailed((s3, e3) =>
                                                                      {
                                                                          ((IBaseDictionaryViewInheritable) View).BindData();
                                                                          ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(args);
                                                                          Tasks.SaveAndShowSvodError("Ошибка при детализации", e3);
                                                                      }).OnProgress(OnProgress));
                    break;
                default:
                    // Codes other than the three handled here, after upper-casing, keep the base
                    // template behaviour.
                    base.BackgroundOperation(args);
                    break;
            }
            
            
        }

        #endregion


        #region Обработчики событий от View

        /// <summary>
        /// Handles two relations. PRINT_OPTIONS builds a print title and asks the view to print or
        /// export. UNIDICT_SELECT copies the picked row or group into the analysis context, stores
        /// it and reloads the outcome. Any other relation is ignored.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var relationID = modifyingContext.RelationID;
            
            if (relationID == "PRINT_OPTIONS")
            {
                // sender must be the PrintOptionsPresenter opened by GetSelectablePresenterKey;
                // its options table is forwarded to the view.
                var options = ((PrintOptionsPresenter) sender).SimpleModel.OptionsTable;
                // The mode is read from the same TMODE entry used when the dialog was opened.
                var mode = (PrintOptionsMode) Convert.ToByte(((SerializableDictionary<string, object>)modifyingContext.Current)["TMODE"]);
                // Each title part starts with CRLF, so every part goes on its own line; e.g. CODE
                // "01" and NAME "Balance" give "\r\nФорма: [01] Balance".
                var title = string.Format("\r\nФорма: [{0}] {1}", SimpleModel.SavedFormDescription["CODE"], SimpleModel.SavedFormDescription["NAME"]);
                // The table line is added only when a table with the context's TableLink is found.
                var table = SimpleModel.Tables.FirstOrDefault(t => t.TableLink == SimpleModel.AnalysisContext.TableLink);
                if (table != null) title += string.Format("\r\nТаблица: {0}", table.Title);

                // Row mode adds a group line only when a group code is set, then always adds the
                // row code.
                if (SimpleModel.OutcomeIdentifier.AnalyzeMode == ReportAnalyzeMode.Row)
                {
                    if (!string.IsNullOrEmpty(SimpleModel.AnalysisContext.GroupCode))
                        title += string.Format("\r\nГруппа: {0}", SimpleModel.AnalysisContext.GroupCode);
                    title += string.Format("\r\nСтрока: {0}", SimpleModel.AnalysisContext.DictionRowCode);
                }

                // The period text comes from PERIOD_TYPE, PERIOD_NUMBER and YEAR, each of which
                // must convert to int.
                title += string.Format("\r\nБюджет: [{0}] {1}\r\nОрганизация: [{2}] {3}\r\nПериод: {4}", SimpleModel.SavedFormDescription["BUDGET_CODE"],
                                                                                                           SimpleModel.SavedFormDescription["BUDGET_NAME"],
                                                                                                           SimpleModel.SavedFormDescription["ORGANIZATION_CODE"],
                                                                                                           SimpleModel.SavedFormDescription["ORGANIZATION_NAME_SHORT"],
                                                                                                           DateUtils.GetPeriodFullName(Convert.ToInt32(SimpleModel.SavedFormDescription["PERIOD_TYPE"]), Convert.ToInt32(SimpleModel.SavedFormDescription["PERIOD_NUMBER"]), Convert.ToInt32(SimpleModel.SavedFormDescription["YEAR"])));

                // A mode other than Print or Export builds the title but sends nothing to the
                // view.
                switch (mode)
                {
                    // Print hands the options and title straight to the view under the PRINT code,
                    // with no background work here.
                    case PrintOptionsMode.Print:
                    {
                        ((IBaseDictionaryViewInheritable)View).AfterBackgroundOperation(new ObjectGroupOperationEventArgs
                        {
                            OperationCode = "PRINT",
                            Additional = new SerializableDictionary<string>
                            {
                                {"OPTIONS", options},
                                {"TITLE", title}
                            }
                        });
                    }
                    break;
                    // Export asks the view to handle an EXCEL_EXPORT carrying only OPTIONS and
                    // TITLE.
                    case PrintOptionsMode.Export:
                    {
                        var operationResult = new ObjectGroupOperationEventArgs
                                              {
                                                  OperationCode = "EXCEL_EXPORT",
                                                  Additional = new SerializableDictionary<string>
                                                               {
                                                                   {"OPTIONS", options},
                                                                   {"TITLE", title}
                                                               }
                                              };

                        ((IBaseDictionaryViewInheritable) View).AfterBackgroundOperation(operationResult);

                        // The view may set PRINT_URL on the same args object. When it is
                        // non-empty, it is added to the first selected value, and Add throws if
                        // that value already has PRINT_URL.
                        var url = operationResult.GetAdditional("PRINT_URL", string.Empty);
                        if (!String.IsNullOrEmpty(url))
                            ((Dictionary<string, object>) selectedValues[0]).Add("PRINT_URL", url);
                    }
                    break;
                }
                // Returning here keeps print option selections out of the dictionary handling
                // below.
                return;
            }

            // Only the universal dictionary selection changes the analysis context; any other
            // relation leaves it untouched.
            if (relationID != "UNIDICT_SELECT")
                return;

            // Current must be an SvodTaskDescription; its Owner tells whether a row or a group was
            // picked.
            var desc = (SvodTaskDescription)modifyingContext.Current;

            // Owner names are compared without regard to case.
            if (String.Equals("RowsContainer_unidict", desc.Owner,StringComparison.InvariantCultureIgnoreCase))
            {
                // The row code and LINK_DICTION_ROW come from the first selected value;
                // LINK_DICTION_ROW must convert to int.
                SimpleModel.AnalysisContext.DictionRowCode = ((Dictionary<string, object>)selectedValues[0])["CODE"].ToString();
                SimpleModel.AnalysisContext.DictionRowLink = System.Convert.ToInt32(((Dictionary<string, object>)selectedValues[0])["LINK_DICTION_ROW"]);
                
            }
            else
            if (String.Equals("GroupsContainer_unidict", desc.Owner,StringComparison.InvariantCultureIgnoreCase))
            {
                // A group pick fills the group fields in the same way the row branch fills the row
                // fields.
                SimpleModel.AnalysisContext.GroupCode = ((Dictionary<string, object>)selectedValues[0])["CODE"].ToString();
                SimpleModel.AnalysisContext.GroupLink = System.Convert.ToInt32(((Dictionary<string, object>)selectedValues[0])["LINK_DICTION_ROW"]);
            }

            ((Dictionary<string, object>)selectedValues[0]).Add("OWNER", desc.Owner);
            // The context is stored even when Owner matched neither name, and the reload gets
            // selectedValues with the OWNER entry added just above.
            SimpleModel.Store();
            // The reload happens after Store so it sees the updated row or group.
            OnReloadOutcomeInfo(selectedValues);                

        }
        #endregion
    }
}
