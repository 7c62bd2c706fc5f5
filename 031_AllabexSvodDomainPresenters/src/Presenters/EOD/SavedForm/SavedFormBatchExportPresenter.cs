/*
 * Drives a view that batch-exports saved EOD reports to disk. Background commands first load form
 * settings and the report list for the model's period into SimpleModel.FormsInfo,
 * SimpleModel.Forms and SimpleModel.Reports. The export reads those tables, so the forms load must
 * run before it. For each chosen saved report, the export writes export files, printouts, zipped
 * attachments and signature files into a folder per budget node. Within one run, a folder map, an
 * exported-forms list and one protocol table pass between the steps through a BatchExportContext,
 * and the protocol is shown at the end.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Meta.Images;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Export;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.EOD.SavedForm;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Model state lives in SimpleModel. Each handler below does its data work inside
    /// BeginBackgroundCommand and reports back to the view from the OnCompleted, OnFailed or
    /// OnTerminate callbacks.
    /// </summary>
    public class SavedFormBatchExportPresenter : BaseSvodSimplePresenter<ISavedFormBatchExportView, SavedFormBatchExportModel>
    {
        #region Override

        /// <summary>
        /// Attaches the five view events after the base subscription. Each += here has a matching
        /// -= in UnsubscribeFromViewEvents, and adding one without the other would leave a handler
        /// attached.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.CreateBatchExport += View_CreateBatchExport;
            View.LoadBatchExportInformation += View_LoadBatchExportInformation;
            View.LoadBatchExportForms += View_LoadBatchExportForms;

            View.GetFilesForDelete += View_GetFilesForDelete;
            View.DeleteFiles += View_DeleteFiles;
        }

        /// <summary>
        /// Detaches the same five handlers, then calls the base last, the reverse of the
        /// subscription order.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.CreateBatchExport -= View_CreateBatchExport;
            View.LoadBatchExportInformation -= View_LoadBatchExportInformation;
            View.LoadBatchExportForms -= View_LoadBatchExportForms;

            View.GetFilesForDelete -= View_GetFilesForDelete;
            View.DeleteFiles -= View_DeleteFiles;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Only the PRINT_OPTIONS relation is served. It opens a print options presenter in a small
        /// window for the one saved form in selectingViewArgs.Current, which must be a
        /// SavedFormOpenInfo or the cast throws. Every other relation id throws
        /// NotSupportedException.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "PRINT_OPTIONS":
                    return
                        new SelectablePresenterKey(
                            typeof (PrintOptionsPresenter), 
                            "PRINT_OPTIONS",
                            new PrintOptionsIdentifier(new List<SavedFormOpenInfo>() { (SavedFormOpenInfo)selectingViewArgs.Current }) { Mode = PrintOptionsMode.NoFriendly }, 
                            new FrameContext(FrameType.SmallWindow) { FrameInfo = new FrameInfo() { Text = "Настройки печати " } });
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Receives the print options chosen in that window. The returned table is filed in
        /// SimpleModel.Reports under a name built from the form's data source and form link.
        /// PrintReport looks it up with the same GetSettingsTableName call, so the options apply
        /// per form rather than per saved report.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "PRINT_OPTIONS":
                    // The first selected entry carries the options table under DATA. Current is
                    // the SavedFormOpenInfo passed when the window was opened.
                    DataTable printOptions = (DataTable)selectedValues[0]["DATA"];

                    SavedFormOpenInfo info = (SavedFormOpenInfo)modifyingContext.Current;
                    // Finds the form link of the saved report in the loaded report list. If the
                    // report is not there, the chosen options are dropped without a message.
                    DataRow[] rows = SimpleModel.Reports.Tables[0].Select(String.Format("[{0}] = {1}", SvodEntityUtils.LINK_SAVED_FORM, info.SavedFormLink));
                    if (rows.Length > 0)
                    {
                        var formLink = (int)rows[0][SvodEntityUtils.LINK_FORM];
                        printOptions.TableName = SavedFormBatchExportModel.GetSettingsTableName(new FormInfo(info.DataSourceID, formLink));

                        // DataSet.Tables.Add throws on a duplicate table name, so an earlier
                        // selection for the same form is removed first and the newest one wins.
                        if (SimpleModel.Reports.Tables.Contains(printOptions.TableName))
                        {
                            SimpleModel.Reports.Tables.Remove(printOptions.TableName);
                        }

                        // A copy is added because a DataTable can belong to only one DataSet at a
                        // time. The original stays with the selection result.
                        SimpleModel.Reports.Tables.Add(printOptions.Copy());
                    }

                    break;
            }
        }
        
        /// <summary>
        /// Loads EOD formats and print templates for each form in args.Forms on a background
        /// thread. It then configures the FormsInfo table for display and tells the view it is
        /// done. No OnFailed callback is attached to this command.
        /// </summary>
        private void View_LoadBatchExportInformation(ISavedFormBatchExportView sender, LoadBatchExportInformationEventArgs args)
        {
            BeginBackgroundCommand(

                "Загрузка данных...",
                                               
                /* Background */
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // FormsInfo is reset to null before the per-form loads, so nothing from an
                        // earlier call is kept in it. The loads run in args.Forms order.
                        SimpleModel.FormsInfo = null;
                        foreach (FormInfo formInfo in args.Forms)
                        {
                            SimpleModel.LoadEODFormats(bghandler, formInfo);
                            SimpleModel.LoadPrintTemplates(bghandler, formInfo);
                        }

                        // Runs once after the loop, on whatever table the per-form loads left in
                        // FormsInfo.
                        SvodEntityUtils.ConfigureTableByEntity(SimpleModel.PrintEntity, SimpleModel.FormsInfo);
                        result = null;
                        return true;
                    })
                .OnCompleted((s2, e2) =>
                {
                    View.AfterLoadBatchExportInformation();
                }),

                null);
        }

        /// <summary>
        /// Loads in the background the saved reports for the budget links in args, plus the full
        /// form dictionary. It drops forms whose validity does not cover the model's period and
        /// sets a row filter so the view lists only forms that have at least one report not marked
        /// deleted. Results land in SimpleModel.Forms and SimpleModel.Reports, which
        /// CreateBatchExport and the print option handler read later.
        /// </summary>
        private void View_LoadBatchExportForms(ISavedFormBatchExportView sender, LoadBatchExportFormsEventArgs args)
        {
            BeginBackgroundCommand(
                 "Загрузка отчетов...",
                 /* Background */
                 BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // Groups the budget links by data source. Each entry yields one load
                        // context with the same period and no form code restriction, so reports of
                        // every form are fetched.
                        Dictionary<DataSource, List<KeyValuePair<int, int>>> dataSources = SimpleModel.DataSourcesMap.GetDataSources(
                            args.BudgetLinks);

                        // Source for get with forms and reports values
                        List<SavedFormListLoadContext> contexts = new List<SavedFormListLoadContext>();
                        foreach (var source in dataSources)
                        {
                            contexts.Add(new SavedFormListLoadContext
                            {
                                DataSource = source.Key,
                                Period = SimpleModel.OutcomeIdentifier.Period,
                                FormCodes = null,
                                TreeLinks = source.Value
                            });
                        }

                        // Get Reports
                        DataSet tmpReports = ReportTaskListModel.GetReportsInPeriods(bghandler, false, contexts, TaskListMode.EOD).Data;

                        // Получаем список всех форм
                        SimpleModel.Forms = SavedFormDataModel.GetFormsDictionary(
                            bghandler,
                            SimpleModel.DataSourcesMap.AllDataSources,
                            null);

                        // Настраиваем описание таблицы
                        SvodEntityUtils.ConfigureTableByEntity(SimpleModel.FormsEntity, SimpleModel.Forms);

                        // Добавим для Формы колонку Зачек
                        DataSetUtils.AddColumn(SimpleModel.Forms, "CHECKED", typeof (bool));

                        // While rows are edited below, the default view shows only rows with form
                        // link -1. The final filter is set further down, once the report pairs are
                        // known.
                        SimpleModel.Forms.DefaultView.RowFilter = String.Format("[{0}] = {1}", SvodEntityUtils.LINK_FORM, -1);
                        foreach (DataRow clDr in SimpleModel.Forms.Rows)
                        {
                            // Forms whose validity does not include the model's year, period type
                            // and number are marked deleted. The continue skips setting CHECKED on
                            // them, because writing a field of a deleted DataRow throws.
                            if (
                                !DateUtils.IsFormInPeriod(
                                    clDr, 
                                    SimpleModel.OutcomeIdentifier.Period.Year, 
                                    (int)SimpleModel.OutcomeIdentifier.Period.SafeType, 
                                    SimpleModel.OutcomeIdentifier.Period.SafeNumber))
                            {
                                clDr.Delete();
                                continue;
                            }

                            //для каждой формы обязательно проставляем состояние сборки в false
                            clDr["CHECKED"] = false;
                        }
                        // AcceptChanges removes the rows marked deleted above. Without it the loop
                        // below would still meet them in Rows and throw when writing to a deleted
                        // row.
                        SimpleModel.Forms.AcceptChanges();

                        // The new report list replaces SimpleModel.Reports only after the forms
                        // are ready. If anything above throws, the earlier list stays in place.
                        SimpleModel.Reports = tmpReports;

                        // Фильтр форм и отчётов
                        var distinctReports = SimpleModel.Reports.Tables[0].Select("is_deleted = 0")
                            .Select(dr => new KeyValuePair<int, int>(Convert.ToInt32(dr["LINK_DATABASE"]), Convert.ToInt32(dr["LINK_FORM"]))).Distinct().ToList();
                        // The pairs are (database link, form link) of reports with is_deleted = 0,
                        // deduplicated. The extra (-1, -1) pair keeps the OR list below from being
                        // empty; an empty RowFilter would show every form when no reports exist.
                        distinctReports.Add(new KeyValuePair<int, int>(-1, -1));
                        
                        // Every remaining form starts unchecked, and the AcceptChanges that
                        // follows leaves those rows in the unchanged state.
                        foreach (DataRow clDr in SimpleModel.Forms.Rows)
                        {
                            clDr["CHECKED"] = false;
                        }
                        
                        // Сохраняем
                        SimpleModel.Forms.AcceptChanges();
                        
                        var filterString = new List<string>();
                        foreach (var dr in distinctReports)
                        {
                            // Example: reports for form 10 in database 1 and form 20 in database 2
                            // give two terms of the form (form link = 10 AND database link = 1).
                            // These are joined by OR together with the (-1, -1) term.
                            filterString.Add(String.Format("([{0}] = {1} AND [{2}] = {3})", SvodEntityUtils.LINK_FORM, dr.Value, SvodEntityUtils.LINK_DATABASE, dr.Key));
                        }

                        // The final filter replaces the -1 filter set earlier;
                        // StringHelper.ToString joins the terms with OR.
                        SimpleModel.Forms.DefaultView.RowFilter = StringHelper.ToString(filterString, " OR ");

                        result = null;
                        return true;
                    })
                .OnCompleted((s2, e2) =>
                {
                    // Runs only after the background part returns true, once Forms and Reports are
                    // both set.
                    View.AfterLoadBatchExportForms();
                })
                .OnFailed((s3, e3) =>
                {
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                })
                .OnProgress(OnProgress),
                
                /* Parameters */
                null);
        }

        /// <summary>
        /// Подготовка заменяемых названий для файлов
        /// </summary>
        private void PrepareCustomNames(IBackgroundHandler bgHandler, DataTable reports)
        {
            // Adds the two name columns to the given table. Columns.Add throws if they already
            // exist, so this runs once on each freshly copied report table. Rows left unmatched
            // keep DBNull in both columns.
            reports.Columns.Add("EXPORT_FILE_NAME", typeof (string));
            reports.Columns.Add("PRINT_FILE_NAME", typeof (string));

            DataRow[] rows = reports.Select();
            // Collects (saved form link, database link) for each row with a positive saved form
            // link. Rows with zero or negative links get no custom names.
            var sources = rows
                .Select(dr => new
                              {
                                  linkSavedForm = DataSetUtils.GetValue<int>(dr, SvodEntityUtils.LINK_SAVED_FORM),
                                  ds = DataSetUtils.GetValue<int>(dr, SvodEntityUtils.LINK_DATABASE)
                              })
                .Where(sf => sf.linkSavedForm > 0)
                .ToList();

            // Any failure while fetching names is logged as a warning and swallowed, so the export
            // goes on. Rows filled before the failure keep the names already written.
            try
            {
                // Runs one names query per distinct database, passing all saved form links of that
                // database.
                foreach (int dsLink in sources.Select(sf => sf.ds).Distinct())
                {
                    List<int> lfs = sources.Where(sf => sf.ds == dsLink).Select(sf => sf.linkSavedForm).ToList();
                    // The data source for each link comes from the shared DataSourcesMap, and the
                    // names query runs against it.
                    DataSource ds = SimpleModel.DataSourcesMap.AllDataSources[dsLink];
                    DataTable names = LoadDataModel2.GetSavedFormsBatchExportNames(
                        bgHandler,
                        lfs,
                        new LoadDataContext2(ds, false));
                    
                    foreach (DataRow dr in names.Rows)
                    {
                        // Each returned name row is matched back by saved form link and the
                        // current database link. Name rows with no matching report are skipped.
                        DataRow row = reports.Select(String.Format("[{0}] = {1} AND [{2}] = {3}",
                            SvodEntityUtils.LINK_SAVED_FORM, DataSetUtils.GetString(dr, SvodEntityUtils.LINK_SAVED_FORM, true),
                            SvodEntityUtils.LINK_DATABASE, dsLink)).FirstOrDefault();

                        if (row != null)
                        {
                            // TXT becomes the export file name and XLS the print file name, read
                            // later by ExportReport and PrintReport.
                            row["EXPORT_FILE_NAME"] = dr["TXT"];
                            row["PRINT_FILE_NAME"] = dr["XLS"];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Main.Warn("PrepareCustomNames error" + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Starts the batch export for the forms in args.Forms. The protocol table, the folder map
        /// and the exported list are built once here and shared by every report in the run through
        /// a new BatchExportContext per report. The view gets the protocol in the completed, failed
        /// and terminated callbacks alike.
        /// </summary>
        private void View_CreateBatchExport(ISavedFormBatchExportView sender, CreateBatchExportEventArgs args)
        {
            // Maps a saved form link to the folder chosen for it. ProcessReport fills the map and
            // the later steps read it.
            var pathes = new SerializableDictionary<int, string>();
            // Holds saved forms with at least one successful export format. PrintReport checks it
            // to skip print templates with negative links.
            var exportedForms = new List<SavedFormOpenInfo>();
            var protocol = new DataTable();

            // Настройка протокола
            DataSetUtils.AddColumn(protocol, "TYPE", typeof(byte));
            DataSetUtils.AddColumn(protocol, "TYPE_NAME", typeof(string));
            DataSetUtils.AddColumn(protocol, "CODE", typeof(string));
            DataSetUtils.AddColumn(protocol, "ACTION", typeof(string));
            DataSetUtils.AddColumn(protocol, "RESULT", typeof(string));
            // Applies the report entity's display setup to the protocol columns just added.
            SvodEntityUtils.ConfigureTableByEntity(SimpleModel.ReportEntity, protocol);

            // The start row is added on the calling thread, before the background command begins.
            SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.BeginEnd, null, string.Format("{0}: Начало экспорта", DateTime.Now.ToString(CultureInfo.InvariantCulture)), null);

            BeginBackgroundCommand(

                "Выгрузка отчетов...",               
                BghInViewContextBuilder.FromBackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>                    
                    {
                        // The out parameter is assigned first so every return path below has it
                        // set. The run passes no value to the callbacks.
                        result = null;

                        SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.BeginEnd, null, string.Format("{0}: Получение списка отчетов для экспорта", DateTime.Now.ToString(CultureInfo.InvariantCulture)), null);

                        SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Success, null, string.Format("{0}: Список отчетов получен", DateTime.Now.ToString(CultureInfo.InvariantCulture)), null);
                        
                        var filterString = new List<string>();
                        // Builds one (form link AND database link) term per selected form.
                        // Combined with the NOT NULL check on the saved form link, only rows that
                        // have a saved report for a selected form are exported.
                        foreach (FormInfo info in args.Forms)
                        {
                            filterString.Add(String.Format("([{0}] = {1} AND [{2}] = {3})", SvodEntityUtils.LINK_FORM, info.FormLink, SvodEntityUtils.LINK_DATABASE, info.DataSourceID));
                        }

                        DataRow[] rows = SimpleModel.Reports.Tables[0].Select(String.Format("[{0}] IS NOT NULL AND ({1})",
                            SvodEntityUtils.LINK_SAVED_FORM, StringHelper.ToString(filterString, " OR ")));

                        // CopyToDataTable throws on an empty row sequence, so an empty match uses
                        // an empty clone with the same columns instead. The count check then logs
                        // that there is nothing to export and ends the run as a success.
                        DataTable dt = rows.Length > 0 ? rows.CopyToDataTable() : SimpleModel.Reports.Tables[0].Clone();
                        if (dt.Rows.Count == 0)
                        {
                            SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.BeginEnd, null, string.Format("{0}: Нет отчетов для выгрузки", DateTime.Now.ToString(CultureInfo.InvariantCulture)), null);
                            // Returning true here still leads to OnCompleted, which adds the end
                            // row and shows the protocol.
                            return true;
                        }

                        // Подготовка заменяемых названий для файлов
                        PrepareCustomNames(bgHandler, dt);

                        // Reports run one after another in the copied table's order. An exception
                        // that a step inside ProcessReport does not catch ends the whole run
                        // through OnFailed.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // This is the integer percent of reports already done, before the
                            // current one. With 8 reports, index 3 gives 3 * 100 / 8 = 37, and the
                            // first report shows 0 of 8 at 0%.
                            int percent =  i * 100 / dt.Rows.Count;
                            string partOf = String.Format("{0} из {1}", i, dt.Rows.Count);
                            DataRow dr = dt.Rows[i];
                            // Each report gets its own context, but ExportedForms, Pathes and
                            // Protocol are the same objects for all of them, so entries from one
                            // report stay visible to the next.
                            var context = new BatchExportContext()
                            {
                                DataSourcesMap = SimpleModel.DataSourcesMap,
                                ExportedForms = exportedForms,
                                Pathes = pathes,
                                Protocol = protocol,
                                RootDirectory = args.Path,
                                SavedFormDescription = dr,
                                Settings = args.Settings
                            };

                            ProcessReport(bgHandler, context, partOf, percent);
                        }

                        return true;
                    })
                .OnCompleted((s2, e2) =>
                {
                    // Appended after the background part ends. ExportCompleted(true) is signalled
                    // before the protocol is shown.
                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.BeginEnd, null, string.Format("{0}: Конец пакетной выгрузки.", DateTime.Now.ToString(CultureInfo.InvariantCulture)), null);
                    
                    //Ok
                    View.ExportCompleted(true);
                    View.ShowProtocol(protocol);
                })
                .OnFailed((s3, e3) =>
                {
                    // On failure the error row is added, the error is saved and shown, and the
                    // protocol collected so far is still displayed. ExportCompleted is not called
                    // on this path.
                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Error, null, String.Format("{0}: Конец пакетной выгрузки. Ошибка: {1}", DateTime.Now.ToShortTimeString(), e3.Message), null);
                    Tasks.SaveAndShowSvodError(e3.Message, e3);

                    View.ShowProtocol(protocol);
                })
                .OnTerminate(delegate
                {
                    // A terminated run shows the partial protocol and reports a normal
                    // termination.
                    View.ShowProtocol(protocol);
                    return TerminationType.Normal;
                })
                .OnProgress(OnProgress),

                null);
        }

        /// <summary>
        /// Handles one saved report and decides which of the four outputs to produce from rights
        /// and form settings. The folder is chosen and stored in context.Pathes before any output
        /// step, because ExportReport, PrintReport, ExportFiles and ExportSign each look it up
        /// there and do nothing without it. Export runs before print so PrintReport can see what
        /// was exported.
        /// </summary>
        private void ProcessReport(IBackgroundHandler bgHandler, BatchExportContext context, string partOf, int percent)
        {
            // Example: partOf "3 из 8" with percent 37 gives "3 из 8 (37%)", which is shown in
            // every status text for this report.
            string statusMessage = String.Format("{0} ({1}%)", partOf, percent);
            string code = context.SavedFormDescription["FORM_CODE"].ToString();

            var linkForm = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_FORM]);

            INode<BudgetHierarchyItem> box = SimpleModel.GetBudgetNode(context.SavedFormDescription);
            // A report without a budget node is skipped with no protocol row.
            if (box == null) return;

            // These are direct casts, so the description row must hold int values in the saved
            // form and database link columns.
            var linkSavedForm = (int)context.SavedFormDescription[SvodEntityUtils.LINK_SAVED_FORM];
            var linkDatabase = (int)context.SavedFormDescription[SvodEntityUtils.LINK_DATABASE];

            var info = new FormInfo(linkDatabase, linkForm);
            var savedFormInfo = new SavedFormOpenInfo()
            {
                DataSource = SimpleModel.DataSourcesMap.AllDataSources[linkDatabase],
                SavedFormLink = linkSavedForm
            };

            DataRow formdr = SimpleModel.GetFormRow(info);
            // IsSavedRowDeleted checks the description against SimpleModel.Reports. In either case
            // the protocol gets a warning naming form, period, organization and budget, saying the
            // report version is in the recycle bin, and nothing is written for this report.
            if (formdr == null || SimpleModel.IsSavedRowDeleted(context.SavedFormDescription, SimpleModel.Reports))
            {
                string period = context.SavedFormDescription["PERIOD"].ToString().Trim();
                string organization = context.SavedFormDescription["ORGANIZATION_NAME"].ToString().Trim();
                string budget = context.SavedFormDescription["BUDGET_NAME"].ToString().Trim();

                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Warning, code, "Отчет", string.Format("Форма:{0}, Период:{1}, Организация:{2}, Бюджет:{3}. Версия отчета находится в корзине", code, period, organization, budget));
                return;
            }

            DataRow savedFormdr = SimpleModel.GetSavedFormRow(savedFormInfo);
            DataRow taskdr = SimpleModel.GetTaskRow(savedFormInfo);

            // Export is wanted only when the form's EXPORT_FORMAT holds a non-empty list. The cast
            // expects that column to store a List<byte>.
            bool doExport = !Core.Utils.Utils.IsNullOrDBNullOrEmpty(formdr["EXPORT_FORMAT"]) &&
                            ((List<byte>)formdr["EXPORT_FORMAT"]).Count > 0;

            #region Проверка прав на экспорт
            if (doExport)
            {
                // The task row must exist and IS_EXPORT must be boolean true or integer 1.
                // Otherwise export is turned off and a no-rights row is logged.
                if (taskdr == null ||
                    (!Equals(taskdr["IS_EXPORT"], true) &&
                     !Equals(taskdr["IS_EXPORT"], 1)))
                {
                    doExport = false;
                    // Logged with the NoRights type, separate from Error rows.
                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, code, "Нет прав", String.Format("{0}: Нет прав на экспорт", code));
                }
            }
            #endregion

            #region Проверка прав на печать
            // Printing needs a non-empty List<int> of print template links in LINK_PRINT_FORM and
            // the task's IS_PRINT set to true or 1.
            bool doPrint = !Core.Utils.Utils.IsNullOrDBNullOrEmpty(formdr["LINK_PRINT_FORM"]) &&
                           ((List<int>)formdr["LINK_PRINT_FORM"]).Count > 0;
            if (doPrint)
            {
                if (taskdr == null ||
                    (!Equals(taskdr["IS_PRINT"], true) &&
                    !Equals(taskdr["IS_PRINT"], 1)))
                {
                    doPrint = false;
                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, code, "Нет прав", string.Format("{0}: Нет прав на печать", code));
                }
            }
            #endregion

            #region Проверка прав на выгрузку файлов
            // Attachments are exported only when four conditions hold: the form allows it, the
            // saved form row exists, that row reports an existing file, and the task grants read
            // rights as true or 1. Together, the two nested checks below give the same true-or-1
            // test as for export and print.
            bool exportFiles = Equals(true, formdr["EXPORT_FILES"]) && savedFormdr != null &&
                               Equals(true, savedFormdr["EXIST_FILE"]);

            if (exportFiles)
            {
                if (taskdr == null || (!Equals(taskdr["IS_READ"], true)))
                {
                    if (taskdr == null || !Equals(taskdr["IS_READ"], 1))
                    {
                        exportFiles = false;
                        SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, code, "Нет прав", String.Format("{0}: Нет прав на чтение", code));
                    }
                }
            }
            #endregion

            #region Проверка необходимости выгрузки подписи
            // The four signature flags come straight from the form row and have no task rights
            // check here; ExportSign decides per file what is available.
            bool exportPdfFile = Equals(true, formdr["EXPORT_PDF"]);
            bool exportPdfSigFile = Equals(true, formdr["EXPORT_PDF_SIGN"]);
            bool exportTxtFile = Equals(true, formdr["EXPORT_TXT"]);
            bool exportTxtSigFile = Equals(true, formdr["EXPORT_TXT_SIGN"]);
            #endregion

            // No folder is created or recorded when none of the outputs is wanted.
            if (doExport || doPrint || exportFiles || exportPdfFile || exportPdfSigFile || exportTxtFile || exportTxtSigFile)
            {
                //получаем папку
                string folder = SimpleModel.PrepareDirectory(box, context.RootDirectory, context.Settings.IgnoreFolderStructure);

                //запоминаем папку, чтобы далее использовать ее для выгрузки файловой части печатной формы
                if (context.Pathes.ContainsKey(linkSavedForm))
                {
                    // A saved form already in the map gets the new folder, so the last report
                    // processed for that link decides where later steps write.
                    context.Pathes[linkSavedForm] = folder;
                }
                else
                {
                    context.Pathes.Add(linkSavedForm, folder);
                }

                if (doExport)
                {
                    ModelUtils.ShowBgState(bgHandler, 0,
                        string.Format("Обработано {0}{1}Экспорт {2} в {3}",
                            statusMessage, Environment.NewLine, code, folder));

                    // ExportReport reads the links again from context.SavedFormDescription rather
                    // than using the values computed here.
                    ExportReport(bgHandler, context);
                }

                if (doPrint)
                {
                    ModelUtils.ShowBgState(bgHandler, 0,
                        string.Format("Обработано {0}{1}Печать {2} в {3}",
                            statusMessage, Environment.NewLine, code, folder));

                    PrintReport(context);
                }

                if (exportFiles)
                {
                    ModelUtils.ShowBgState(bgHandler, 0,
                        string.Format("Обработано {0}{1}Выгрузка прикрепленных файлов {2} в {3}",
                            statusMessage, Environment.NewLine, code, folder));

                    // ExportFiles is static and takes its saved form from the context. The context
                    // is therefore filled in right before the call, with task link, form link and
                    // form code taken from the description row.
                    context.SavedFormInfo = new SavedFormOpenInfo
                        {
                            DataSource = context.DataSourcesMap.AllDataSources[info.DataSourceID],
                            SavedFormLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_SAVED_FORM]),
                            TaskLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_TASK]),
                            FormLink = (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM],
                            FormCode = context.SavedFormDescription["FORM_CODE"].ToString()
                        };

                    ExportFiles(bgHandler, context, SimpleModel);
                }

                if (exportPdfFile || exportPdfSigFile || exportTxtFile || exportTxtSigFile)
                {
                    ModelUtils.ShowBgState(bgHandler, 0,
                        string.Format("Обработано {0}{1}Выгрузка подписи {2} в {3}",
                            statusMessage, Environment.NewLine, code, folder));

                    ExportSign(bgHandler, context, exportPdfFile, exportPdfSigFile, exportTxtFile, exportTxtSigFile);
                }
            }
        }

        /// <summary>
        /// Exports one saved report once for each byte in the form's EXPORT_FORMAT list, each time
        /// into the folder stored in context.Pathes. A format is skipped when no folder is stored.
        /// A failure in one format is caught, written to the protocol and the error log, and the
        /// loop moves on to the next format.
        /// </summary>
        private void ExportReport(IBackgroundHandler bghandler, BatchExportContext context)
        {
            int linkForm = (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM];
            int linkSavedForm = (int)context.SavedFormDescription[SvodEntityUtils.LINK_SAVED_FORM];
            string code = context.SavedFormDescription["FORM_CODE"].ToString();
            var linkDatabase = (int)context.SavedFormDescription[SvodEntityUtils.LINK_DATABASE];

            var info = new FormInfo(linkDatabase, linkForm);
            var savedFormInfo = new SavedFormOpenInfo
                                    {
                                        DataSource = SimpleModel.DataSourcesMap.AllDataSources[linkDatabase],
                                        SavedFormLink = linkSavedForm,
                                    };

            DataRow formdr = SimpleModel.GetFormRow(info);
            if (formdr != null)
            {
                //проходим в цикле по всем форматам в находящихся в поле EXPORT_FORMAT
                foreach (byte format in (List<byte>)formdr["EXPORT_FORMAT"])
                {
                    if (context.Pathes.ContainsKey(linkSavedForm))
                    {
                        //получаем папку
                        string path = context.Pathes[linkSavedForm];
                        try
                        {
                            // AddFileNumToFileName is set for every format. The export call
                            // receives the presenter's DataSource, while the saved form inside the
                            // context carries its own data source.
                            var cntxt = new SavedFormExportModel.SavedFormsExportContext
                            {
                                SavedForms = new List<SavedFormOpenInfo> { savedFormInfo },
                                Path = path,
                                ExportFormat = (Svod.Utils.Constants.SavedFormExportFormatType)format,
                                AddFileNumToFileName = true
                            };
                            var exportResult = SavedFormExportModel.ExportReport(bghandler, DataSource, cntxt);

                            //если передается название выгружаемого файла, то сначала проверяем его на пустоту, потому что mssql при обращении к файлу всегда возвращает массив
                            var exportFileName = DataSetUtils.GetString(context.SavedFormDescription, "EXPORT_FILE_NAME", true);
                            // With a custom export name, each created file still on disk is
                            // renamed in the same folder to that name plus its own extension. For
                            // example, name R1 and created file report.xml give R1.xml.
                            if (!Core.Utils.Utils.IsDBNullOrEmpty(exportFileName) && exportResult.CreatedFiles != null)
                            {
                                foreach (string tmpFile in exportResult.CreatedFiles)
                                {
                                    if (File.Exists(tmpFile))
                                    {
                                        string extension = Path.GetExtension(tmpFile);
                                        string newFileName = String.Format("{0}{1}", exportFileName, extension);
                                        
                                        PathHelper.RenameFile(tmpFile, Path.Combine(path, newFileName));
                                    }
                                }
                            }

                            //экспорт в форматы, которые могут возвращать только один созданный файл
                            if (!string.IsNullOrEmpty(exportResult.ExportedFile) && File.Exists(exportResult.ExportedFile) && context.Settings.AddOrganizationCodeToExportFileName)
                            {
                                // Only the single ExportedFile gets the organization code prefix,
                                // in its own directory: code 123 and file form.xml give
                                // 123_form.xml. File.Move throws if that name is taken, and the
                                // catch below logs it as an export error.
                                var fileInfo = new FileInfo(exportResult.ExportedFile);
                                if (fileInfo.Directory != null)
                                {
                                    File.Move(exportResult.ExportedFile,
                                              Path.Combine(fileInfo.Directory.FullName,
                                                           String.Format(
                                                                "{0}_{1}",
                                                                context.SavedFormDescription["ORGANIZATION_CODE"], fileInfo.Name)));
                                }
                            }

                            // The form is recorded once per successful format, so it can appear
                            // several times in ExportedForms.
                            context.ExportedForms.Add(savedFormInfo);
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, code, "Экспорт", string.Format("{0}: Успешный экспорт отчета. Сохранено в {1}", code, path));
                        }
                        catch (Exception ex)
                        {
                            // The exception message goes into the protocol row and the full
                            // exception to ErrorHelper.
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, code, "Экспорт", string.Format("{0}: Ошибка при экспорте: {1}", code, ex.Message));
                            ErrorHelper.LogError(ex.Message, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints one saved report as XLS into its stored folder, once for each link in the form's
        /// LINK_PRINT_FORM list. A negative link is skipped when the report was already exported,
        /// and a positive link selects that template. Print options chosen earlier for the form are
        /// passed along when a table for it exists.
        /// </summary>
        private void PrintReport(BatchExportContext context)
        {
            var info = new FormInfo((int)context.SavedFormDescription[SvodEntityUtils.LINK_DATABASE], (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM]);
            var savedFormInfo = new SavedFormOpenInfo
            {
                DataSource = SimpleModel.DataSourcesMap.AllDataSources[info.DataSourceID],
                SavedFormLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_SAVED_FORM]),
                TaskLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_TASK]),
                FormLink = (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM],
                FormCode = context.SavedFormDescription["FORM_CODE"].ToString()
            };
            
            // The form row is looked up again here. If it is missing, nothing is printed or
            // logged.
            DataRow rowForm = SimpleModel.GetFormRow(info);

            if (rowForm != null)
            {
                // шаблоны печати
                foreach (int fmt in (List<int>)rowForm["LINK_PRINT_FORM"])
                {
                    // ExportedForms is matched on saved form link and data source id. The skip is
                    // logged as an info row saying the export already matches this print.
                    if (fmt < 0 && context.ExportedForms.Exists(f => f.SavedFormLink == savedFormInfo.SavedFormLink && f.DataSourceID == savedFormInfo.DataSourceID))
                    {
                        SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Info, savedFormInfo.FormCode, "Печать", string.Format("{0}: Печать отменена, так как выполнен экспорт отчета и экспорт совпадает с печатью", savedFormInfo.FormCode));
                        continue;
                    }

                    // Without a stored folder for the saved form, the template is skipped without
                    // a protocol row.
                    if (context.Pathes.ContainsKey(savedFormInfo.SavedFormLink))
                    {
                        //получаем папку
                        string path = context.Pathes[savedFormInfo.SavedFormLink];

                        // Uses the same name as OnValuesSelected, so options picked for this form
                        // are found here.
                        string tableName = SavedFormBatchExportModel.GetSettingsTableName(info);

                        var printInfo = new SavedFormPrintInfo(savedFormInfo) { AddOrganizationCodeToFileName = context.Settings.AddOrganizationCodeToPrintFileName };
                        // A zero link, or a negative one when nothing was exported, leaves
                        // PrintFormLink and TemplateName at their SavedFormPrintInfo defaults.
                        if (fmt > 0)
                        {
                            printInfo.PrintFormLink = fmt;
                            printInfo.TemplateName = SimpleModel.GetTemplate(info, fmt);
                        }

                        // SyncPrint is set, and the rename step below reads ReportFiles from these
                        // same SavedForms once OnBasePrintReport returns.
                        var printArgs = new PrintReportEventArgs
                        {
                            SavedForms = new List<SavedFormPrintInfo> { printInfo }, 
                            SyncPrint = true,
                            PathToSave = path,
                            PrintMode = PrintMode.AsXls,
                            SaveOldPrintOptions = true
                        };
                        
                        // When no options table exists for this form, PrintOptions is left unset.
                        if (SimpleModel.Reports.Tables.Contains(tableName))
                        {
                            printArgs.PrintOptions = SimpleModel.Reports.Tables[tableName];
                        }

                        try
                        {
                            // Called with an empty SerializableDictionary. Any exception from
                            // printing or renaming is logged, and the loop goes on with the next
                            // template.
                            OnBasePrintReport(View, printArgs, new SerializableDictionary<string>());

                            //если передается название выгружаемого печатного файла, то сначала проверяем его на пустоту, потому что mssql при обращении к файлу всегда возвращает массив
                            var printFileName = DataSetUtils.GetString(context.SavedFormDescription, "PRINT_FILE_NAME", true);
                            // With a custom print name, every report file still on disk is renamed
                            // to that name plus its extension; for example, P1 and out.xls give
                            // P1.xls.
                            if (!Core.Utils.Utils.IsDBNullOrEmpty(printFileName) && printArgs.SavedForms != null)
                            {
                                foreach (SavedFormPrintInfo sf in printArgs.SavedForms.Where(sf => sf.ReportFiles != null))
                                {
                                    foreach (var tmpFile in sf.ReportFiles)
                                    {
                                        if (File.Exists(tmpFile))
                                        {
                                            string extension = Path.GetExtension(tmpFile);
                                            string newFileName = String.Format("{0}{1}", printFileName, extension);

                                            PathHelper.RenameFile(tmpFile, Path.Combine(path, newFileName));
                                        }
                                    }
                                }
                            }

                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Печать", string.Format("{0}: Успешная печать формы. Сохранено в {1}", savedFormInfo.FormCode, path));
                        }
                        catch(Exception ex)
                        {
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, savedFormInfo.FormCode, "Печать", string.Format("{0}: Ошибка при печати: {1}", savedFormInfo.FormCode, ex.Message));
                            ErrorHelper.LogError(ex.Message, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads every attachment of context.SavedFormInfo into its stored folder and packs
        /// them into a zip archive. With no zipFile given, it creates, commits and closes its own
        /// archive and then deletes the downloaded copies. When a zipFile is given, the caller owns
        /// committing, closing and deleting the files gathered in delFiles. Returns the archive
        /// path, or an empty string when no folder is stored for the saved form.
        /// </summary>
        public static string ExportFiles(IBackgroundHandler bgHandler, BatchExportContext context, Core.DomainModels.Abstract.ISimpleModel model, ZipFile zipFile = null, List<string> delFiles = null)
        {
            SavedFormOpenInfo savedFormInfo = context.SavedFormInfo;
            string result = "";

            //забираем папку, в которую будем выгружать файлы
            if (context.Pathes.ContainsKey(savedFormInfo.SavedFormLink))
            {
                string path = context.Pathes[savedFormInfo.SavedFormLink];

                // Attachments are listed from the saved form's own data source.
                DataTable files = LoadDataModel2.GetSavedFormFileList(bgHandler, savedFormInfo.SavedFormLink, new LoadDataContext2(savedFormInfo.DataSource, false));

                //если файлы есть, то создаем папку вдруг ее нет
                if (files.Rows.Count > 0)
                {
                    // The folder is created only when there are attachments.
                    PathHelper.CreateDirectory(path);
                }

                //отдельно можно задать название архива в поле print_file_name
                var zipFileName = context.SavedFormDescription != null && !Core.Utils.Utils.IsNullOrDBNullOrEmpty(context.SavedFormDescription["print_File_name"]) ?
                    String.Format("{0}.zip", context.SavedFormDescription["print_File_name"]) :
                                 String.Format("{0}_{1}.zip", new DirectoryInfo(path).GetFiles().Length + 1, savedFormInfo.FormCode);

                //если мы работаем в одном файле, то булеан нам нужен. Он необходим при вызове из выгрузки печатной формы
                var localZip = false;
                // The archive is named print_File_name plus .zip when set; column lookup by name
                // in a DataTable falls back to a case-insensitive match, so the PRINT_FILE_NAME
                // column is used. Otherwise the name is the folder's file count plus one and the
                // form code: 4 files and code F01 give 5_F01.zip. A new archive is opened for
                // update, and localZip marks it as owned by this call.
                if (zipFile == null)
                {
                    zipFile = ZipFile.Create(Path.Combine(path, zipFileName));
                    zipFile.BeginUpdate();
                    localZip = true;
                }

                //список для очистки
                if (delFiles == null)
                {
                    // A caller-supplied list is appended to rather than replaced, so files from
                    // several calls can be cleaned up together.
                    delFiles = new List<string>();
                }

                //список обработанных файлов для избежания повтора
                var processedFiles = new List<string>();

                // Each attachment row is downloaded to the folder under a numbered disk name and
                // added to the archive under its original name.
                foreach (DataRow dr in files.Rows)
                {
                    var linkFile = (int)dr["LINK_FILE"];
                    string fileName = Path.GetFileName(dr["NAME"].ToString());
                    // The file count is read again for each attachment, so every saved download
                    // raises the number. With 3 files present, act.pdf is saved as
                    // 4_[file]_act.pdf.
                    int lastName = new DirectoryInfo(path).GetFiles().Length;

                    string newFileName = String.Format("{0}_[file]_{1}", lastName + 1, fileName);

                    // StorageType falls back to FileArchiver when the column is missing or empty,
                    // and AlternativePath to an empty string when there is no PATH column.
                    var args = new SvodLoadFileArguments
                                    {
                                        FileLink = linkFile,
                                        FileName = newFileName,
                                        OutputStream = null,
                                        ParentType = SvodFileParentType.SavedForm,
                                        PathToSave = Path.Combine(path, newFileName),
                                        SavedFormLink = savedFormInfo.SavedFormLink,
                                        StorageType = dr.Table.Columns.Contains("STORAGE_TYPE") && !Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["STORAGE_TYPE"]) ? 
                                                        (SvodFilesStorageType)Convert.ToByte(dr["STORAGE_TYPE"]) : SvodFilesStorageType.FileArchiver,
                                        AlternativePath = dr.Table.Columns.Contains("PATH") ? dr["PATH"].ToString() : string.Empty,
                                    };
                    SvodLoadFileArguments loadFileArgs = args;
                    // Only files that actually appear on disk after the load are added to the
                    // archive and to the cleanup list.
                    ModelUtils.LoadAndSaveFile(bgHandler, savedFormInfo.DataSource, loadFileArgs);
                    if (File.Exists(loadFileArgs.PathToSave))
                    {
                        // A repeated entry name gets the current count of processed names as a
                        // prefix: a second act.pdf after one entry becomes 1_act.pdf.
                        if (processedFiles.Contains(fileName))
                        {
                            fileName = String.Format("{0}_{1}", processedFiles.Count, fileName);
                        }

                        processedFiles.Add(fileName);
                        zipFile.Add(loadFileArgs.PathToSave, fileName);
                        delFiles.Add(loadFileArgs.PathToSave);
                    }

                    // Protocol rows are written only when the model is a
                    // SavedFormBatchExportModel, one row per attachment row.
                    if (model is SavedFormBatchExportModel)
                    {
                        ((SavedFormBatchExportModel)model).AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка прикрепленного файла", String.Format("Успешно выгружен файл {0} у формы {1} (в архиве {2})", fileName, savedFormInfo.FormCode, zipFileName));
                    }
                }

                //закрываем только если мы не снаружи
                if (localZip)
                {
                    // SharpZipLib reads added files when CommitUpdate runs, so the downloaded
                    // copies are deleted only after commit and close. Each deletion is started
                    // asynchronously.
                    zipFile.CommitUpdate();
                    zipFile.Close();
                    delFiles.ForEach(PathHelper.TryAsyncDeleteFile);
                }

                // The returned path is built the same way whether the archive is local or supplied
                // by the caller.
                result = Path.Combine(path, zipFileName);
            }


            return result;
        }

        /// <summary>
        /// Writes signature data for one saved report into its stored folder. The signature info
        /// query uses the presenter's DataSource and returns one row per signature. The PDF and TXT
        /// documents come from the first row only, while a .sig file is written for every row. With
        /// no rows, nothing is written or logged.
        /// </summary>
        private void ExportSign(IBackgroundHandler bgHandler, BatchExportContext context, bool exportPdfFile, bool exportPdfSigFile, bool exportTxtFile, bool exportTxtSigFile)
        {
            var info = new FormInfo((int)context.SavedFormDescription[SvodEntityUtils.LINK_DATABASE], (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM]);
            var savedFormInfo = new SavedFormOpenInfo
            {
                DataSource = SimpleModel.DataSourcesMap.AllDataSources[info.DataSourceID],
                SavedFormLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_SAVED_FORM]),
                TaskLink = Convert.ToInt32(context.SavedFormDescription[SvodEntityUtils.LINK_TASK]),
                FormLink = (int)context.SavedFormDescription[SvodEntityUtils.LINK_FORM],
                FormCode = context.SavedFormDescription["FORM_CODE"].ToString()
            };

            //забираем папку, в которую будем выгружать файлы
            if (context.Pathes.ContainsKey(savedFormInfo.SavedFormLink))
            {
                string path = context.Pathes[savedFormInfo.SavedFormLink];

                DataTable files = LoadDataModel2.GetSavedFormsEdsInfo(bgHandler, new List<int> { savedFormInfo.SavedFormLink }, new LoadDataContext2(DataSource, false));

                //если файл(ы) есть, то создаем папку, вдруг ее нет
                if (files.Rows.Count > 0)
                {
                    PathHelper.CreateDirectory(path);
                }

                // An empty or missing result from FileLoader.Download counts as not found.
                FileLoader fl = SimpleModel.FileLoader;

                if (files.Rows.Count > 0)
                {
                    if (exportPdfFile)
                    {
                        // An eds_type of 2 or 3 plus a stored path allows the PDF, which is saved
                        // as file_name_pdf plus .pdf, for example doc.pdf. File.Move throws when
                        // the target already exists, and nothing in this method catches that, so
                        // such an error ends the background run.
                        if ((Convert.ToByte(files.Rows[0]["eds_type"]) == 2 || Convert.ToByte(files.Rows[0]["eds_type"]) == 3) &&
                            !Core.Utils.Utils.IsNullOrDBNullOrEmpty(files.Rows[0]["pdf_file_path"]))
                        {
                            // скачиваем 
                            string fileName = fl.Download(files.Rows[0]["pdf_file_path"].ToString(), null);
                            // если скачали - перемещаем файл
                            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
                            {
                                var newFilePath = Path.Combine(path, String.Format("{0}.pdf", files.Rows[0]["file_name_pdf"]));
                                File.Move(fileName, newFilePath);

                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка pdf-файла", String.Format("pdf-файл формы {0} успешно выгружен", savedFormInfo.FormCode));
                            }
                            else
                            {
                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, savedFormInfo.FormCode, "Файл не найден", String.Format("pdf-файл не найден на сервисе первичных документов"));
                            }
                        }
                        else
                        {
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка pdf-файла недоступна"));
                        }
                    }

                    if (exportPdfSigFile)
                    {
                        for (int i = 0; i < files.Rows.Count; i++)
                        {
                            DataRow dr = files.Rows[i];
                            // Signature names carry a 1-based row index: file_name_pdf doc on the
                            // first row gives doc_pdf1.sig.
                            var newFilePath = Path.Combine(path, String.Format("{0}_pdf{1}.sig", dr["file_name_pdf"], i + 1));
                            if (Convert.ToByte(dr["eds_type"]) == 2 || Convert.ToByte(dr["eds_type"]) == 3)
                            {
                                // A stored signature path is downloaded; otherwise the inline
                                // pdf_file_sign text is written with Encoding.Default. If neither
                                // is present, the signature is logged as unavailable.
                                if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["pdf_file_sign_path"]) || !Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["pdf_file_sign"]))
                                {
                                    if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["pdf_file_sign_path"]))
                                    {
                                        // загружаем с сервиса
                                        string fileName = fl.Download(dr["pdf_file_sign_path"].ToString(), null);
                                        
                                        if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
                                        {
                                            File.Move(fileName, newFilePath);

                                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка подписи pdf-файла", String.Format("Подпись pdf-файла ({1}) формы {0} успешно выгружена", savedFormInfo.FormCode, i + 1));
                                        }
                                        else
                                        {
                                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, savedFormInfo.FormCode, "Файл не найден", String.Format("Подпись pdf-файла не найдена на сервисе первичных документов"));
                                        }
                                    }
                                    else
                                    {
                                        File.WriteAllText(newFilePath, dr["pdf_file_sign"].ToString(), Encoding.Default);

                                        SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка подписи pdf-файла", String.Format("Подпись pdf-файла ({1}) формы {0} успешно выгружена", savedFormInfo.FormCode, i + 1));
                                    }
                                }
                                else
                                {
                                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка подписи pdf-файла недоступна"));
                                }
                            }
                            else
                            {
                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка подписи pdf-файла недоступна"));
                            }
                        }
                    }

                    //txt
                    if (exportTxtFile)
                    {
                        // TXT uses the same test with eds_type 1 or 3 and keeps the downloaded
                        // file's own extension, while the PDF is always named .pdf.
                        if ((Convert.ToByte(files.Rows[0]["eds_type"]) == 1 || Convert.ToByte(files.Rows[0]["eds_type"]) == 3) &&
                            !Core.Utils.Utils.IsNullOrDBNullOrEmpty(files.Rows[0]["txt_file_path"]))
                        {
                            string fileName = fl.Download(files.Rows[0]["txt_file_path"].ToString(), null);

                            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
                            {
                                var fileInfo = new FileInfo(fileName);

                                var newFilePath = Path.Combine(path, String.Format("{0}{1}", files.Rows[0]["file_name_txt"], fileInfo.Extension));
                                File.Move(fileName, newFilePath);

                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка txt-файла", String.Format("txt-файл формы {0} успешно выгружен", savedFormInfo.FormCode));
                            }
                            else
                            {
                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, savedFormInfo.FormCode, "Файл не найден", String.Format("txt-файл не найден на сервисе первичных документов"));
                            }
                        }
                        else
                        {
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка txt-файла недоступна"));
                        }
                    }

                    if (exportTxtSigFile)
                    {
                        for (int i = 0; i < files.Rows.Count; i++)
                        {
                            DataRow dr = files.Rows[i];
                            // Example: file_name_txt doc on the second row gives doc_txt2.sig.
                            var newFilePath = Path.Combine(path, String.Format("{0}_txt{1}.sig", dr["file_name_txt"], i + 1));
                            if (Convert.ToByte(dr["eds_type"]) == 1 || Convert.ToByte(dr["eds_type"]) == 3)
                            {
                                if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["txt_file_sign_path"]) || !Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["txt_file_sign"]))
                                {
                                    if (!Core.Utils.Utils.IsNullOrDBNullOrEmpty(dr["txt_file_sign_path"]))
                                    {
                                        // загружаем с сервиса
                                        string fileName = fl.Download(dr["txt_file_sign_path"].ToString(), null);

                                        if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
                                        {
                                            File.Move(fileName, newFilePath);

                                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка подписи txt-файла", String.Format("Подпись txt-файла ({1}) формы {0} успешно выгружена", savedFormInfo.FormCode, i + 1));
                                        }
                                        else
                                        {
                                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, savedFormInfo.FormCode, "Файл не найден", String.Format("Подпись txt-файла не найдена на сервисе первичных документов"));
                                        }
                                    }
                                    else
                                    {
                                        File.WriteAllText(newFilePath, dr["txt_file_sign"].ToString(), Encoding.Default);

                                        SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, savedFormInfo.FormCode, "Выгрузка подписи txt-файла", String.Format("Подпись txt-файла ({1}) формы {0} успешно выгружена", savedFormInfo.FormCode, i + 1));
                                    }
                                }
                                else
                                {
                                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка подписи txt-файла недоступна"));
                                }
                            }
                            else
                            {
                                SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoRights, savedFormInfo.FormCode, "Недоступно", String.Format("Выгрузка подписи txt-файла недоступна"));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each path in args.Pathes in the background and records one result row per path.
        /// A failing delete is recorded with its message and the loop continues. The view receives
        /// the table in each of the three callbacks, with whatever rows were gathered.
        /// </summary>
        private void View_DeleteFiles(ISavedFormBatchExportView sender, DeleteFilesEventArgs args)
        {
            var dt = new DataTable();
            dt.Columns.Add("IS_ERROR", typeof(bool));
            dt.Columns.Add("IS_ERROR_VIEW", typeof(string));
            dt.Columns.Add("FILE", typeof(string));
            dt.Columns.Add("MESSAGE", typeof(string));

            BeginBackgroundCommand(
                "Удаление файлов...",
                BghInViewContextBuilder.FromAction(delegate()
                {
                    foreach (string tmpFile in args.Pathes)
                    {
                        try
                        {
                            PathHelper.DeleteFile(tmpFile);
                            // IS_ERROR gets 0 for success and 1 for failure, and MESSAGE stays
                            // DBNull on success.
                            dt.Rows.Add(0, "Успех", tmpFile, DBNull.Value);
                        }
                        catch (Exception ex)
                        {
                            dt.Rows.Add(1, "Ошибка", tmpFile, ex.Message);
                        }
                    }
                    // AcceptChanges marks all result rows unchanged before the table goes to the
                    // view.
                    dt.AcceptChanges();
                })
                .OnCompleted((s2, e2) =>
                {
                    View.AfterDeleteFiles(dt);
                })
                .OnFailed((s3, e3) =>
                {
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                    View.AfterDeleteFiles(dt);
                })
                .OnTerminate(delegate
                {
                    View.AfterDeleteFiles(dt);
                    return TerminationType.Normal;
                })
                .OnProgress(OnProgress),
                null);
        }

        /// <summary>
        /// Lists every file under args.Path, including subfolders, as name and full path so the
        /// view can offer them for deletion. Each callback passes the table, possibly partial, to
        /// the view.
        /// </summary>
        private void View_GetFilesForDelete(ISavedFormBatchExportView sender, GetFilesForDeleteEventArgs args)
        {
            var dt = new DataTable();
            dt.Columns.Add("FILE", typeof(string));
            dt.Columns.Add("PATH", typeof(string));

            //Проверка наличия указанной папки. Если ее нет - алерт, если папка есть - идем дальше
            if (!Directory.Exists(args.Path))
            {
                // A missing folder is handled on the calling thread, with no background command: a
                // warning box is shown and the view gets null instead of a table.
                ChooseBox.Show(string.Format("Директория '{0}' не существует. Этап удаления файлов пропущен.", args.Path), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                View.ShowDeleteFiles(null);
                return;
            }

            BeginBackgroundCommand(
                String.Format("Получение списка файлов {0}...", args.Path),
                BghInViewContextBuilder.FromAction(delegate()
                {
                    var di = new DirectoryInfo(args.Path);
                    // SearchOption.AllDirectories walks nested folders. An exception during
                    // listing reaches OnFailed, which still passes the table to the view.
                    foreach (FileInfo file in di.GetFiles("*.*", SearchOption.AllDirectories))
                    {
                        dt.Rows.Add(file.Name, file.FullName);
                    }
                })
                .OnCompleted((s2, e2) =>
                {
                    View.ShowDeleteFiles(dt);
                })
                .OnFailed((s3, e3) =>
                {
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                    View.ShowDeleteFiles(dt);
                })
                .OnTerminate(delegate
                {
                    View.ShowDeleteFiles(dt);
                    return TerminationType.Normal;
                }),
                null);
        }
        #endregion
    }
}
