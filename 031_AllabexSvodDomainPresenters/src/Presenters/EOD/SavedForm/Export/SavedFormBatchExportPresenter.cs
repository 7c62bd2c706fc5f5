/*
 * Presenter behind the batch export screen for saved report forms. Each view event it handles is
 * run as a background command that calls back into the view when done: loading form formats and
 * templates, loading the reports for a period and budgets, running the export, listing the files
 * in a folder and deleting chosen files. SimpleModel.Reports is the shared state. Its first table
 * is filled by View_LoadBatchExportForms and read by the export and by print option selection, so
 * reports must be loaded before either is used. During an export, one BatchExportContext per
 * report carries the same path map, exported list and protocol table through ProcessReport into
 * ExportReport, PrintReport and ExportFiles.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Views.UI.EOD;
    using Allabex.Svod.Views.UI.EOD.SavedForm;
    using Allabex.Svod.Views.Forms.EOD;
    using Allabex.Svod.DomainPresenters.Presenters.Options;
    using Allabex.Core.Multithreading;
    using Allabex.Svod.DomainModels.Abstract;
    using System.Data;
    using Allabex.Svod.DomainModels.EOD.Dictionary;
    using Allabex.Core.Logging;
    using Allabex.Core.Collections;
    using Allabex.Svod.Views.Events.Report;
    using Allabex.Svod.Utils.Utils;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.Views.UI.Dictionary;
    using Allabex.Core.DomainModels;
    using Allabex.Svod.DomainModels.Report.Form;
    using Allabex.Svod.DomainModels.Report.SavedForm;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using System.IO;
    using Allabex.Core.DomainObjects.Delegates;
    using DomainModels.EOD.SavedForm.Export;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
    using Allabex.Svod.Utils.Enums;

    /// <summary>
    /// Пакетная выгрузка
    /// </summary>
    public class SavedFormBatchExportPresenter : BaseSvodSimplePresenter<ISavedFormBatchExportView, SavedFormBatchExportModel>
    {
        /// <summary>
        /// Base subscriptions come first, then the five view events this presenter handles;
        /// UnsubscribeFromViewEvents must detach the same set, or handlers stay attached to the
        /// view.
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
        /// Mirrors SubscribeToViewEvents in reverse: the five handlers are detached before the base
        /// class unsubscribes.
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



        #region IPresenter<ISavedFormBatchExportView> Members

        /// <summary>
        /// Only the "PRINT_OPTIONS" relation is handled: it opens the print options presenter in
        /// batch mode as a dialog that cannot be cancelled. Any other relation ID throws
        /// NotSupportedException, with the ID as the message.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "PRINT_OPTIONS":
                    // Here the view's Current value is read as a form link and passed to the print
                    // options identifier.
                    int linkForm = Convert.ToInt32(selectingViewArgs.Current);
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), "PRINT_OPTIONS", new PrintOptionsIdentifier(linkForm) {Mode = PrintOptionsMode.Batch},
                        new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Dialog)
                        {
                            CancelPolicy = Core.Multithreading.CancelPolicy.NoCancel,
                            FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                            {
                                Text = "Настройки печати "
                            }
                        }
                    );
            }
            throw new NotSupportedException(selectingViewArgs.RelationID);
        }


        /// <summary>
        /// Stores print options chosen in the PRINT_OPTIONS dialog as an extra table in
        /// SimpleModel.Reports, named per form. PrintReport later looks the table up under the same
        /// name. Other relation IDs are ignored.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "PRINT_OPTIONS":
                    {
                        // Only the first selected value is read, and its "DATA" entry must be a
                        // DataTable holding the chosen settings.
                        SerializableDictionary<string> targetRow = (SerializableDictionary<string>)selectedValues[0];
                        System.Data.DataTable dt = (DataTable)targetRow["DATA"];

                        // Here Current is read as a saved form link, and the form link is then
                        // taken from the matching report row.
                        int linkSavedForm = Convert.ToInt32(modifyingContext.Current);

                        // For saved form 57 the filter is "[LINK_SAVED_FORM] = 57"; if no report
                        // row matches, the selected settings are dropped without any message.
                        DataRow[] rows = SimpleModel.Reports.Tables[0].Select(String.Format("[{0}] = {1}", "LINK_SAVED_FORM", linkSavedForm));
                        if (rows.Length > 0)
                        {
                            DataRow report = rows[0];
                            int linkForm = (int)report["LINK_FORM"];

                            // The table name depends only on the form link, so one settings table
                            // covers every saved form of that form, and a later choice for the
                            // same form replaces an earlier one.
                            dt.TableName = SavedFormBatchExportModel.GetSettingsTableName(linkForm);

                            // DataTableCollection.Add throws when a table with the same name is
                            // already present, so any older settings table for this form is
                            // removed first.
                            if (SimpleModel.Reports.Tables.Contains(dt.TableName))
                            {
                                SimpleModel.Reports.Tables.Remove(dt.TableName);
                            }
                            // A copy is added so the dataset gets its own table, separate from the
                            // one carried by the selection.
                            SimpleModel.Reports.Tables.Add(dt.Copy());
                        }
                    } break;
            }
        }

        #endregion


        #region Вспомогательные методы

        /// <summary>
        /// Loads export formats and print templates for every requested form link in the
        /// background, then tells the view.
        /// </summary>
        private void View_LoadBatchExportInformation(ISavedFormBatchExportView sender, LoadBatchExportInformationEventArgs args)
        {
            BeginBackgroundCommand("Загрузка данных...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // FormsInfo is cleared before the per-form loads run.
                    SimpleModel.FormsInfo = null;

                    for (int i = 0; i < args.FormLinks.Count; i++)
                    {
                        // Progress is i * 100 / count, computed before each form: with 4 forms it
                        // shows 0, 25, 50 and 75 percent. An empty list skips the loop, so no
                        // division by zero occurs.
                        ModelUtils.ShowBgState(bgHandler, 0, String.Format("Загрузка данных {0}%...", i * 100 / args.FormLinks.Count));
                        SimpleModel.LoadEODFormats(args.FormLinks[i]);
                        SimpleModel.LoadPrintTemplates(args.FormLinks[i]);
                    }

                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // Only completion is handled here; no failure or progress callbacks are
                    // attached to this command.
                    View.AfterLoadBatchExportInformation();
                }));
        }

        /// <summary>
        /// Reloads the reports for the model's period and the given budgets, then narrows the form
        /// list to forms that have at least one saved report.
        /// </summary>
        private void View_LoadBatchExportForms(ISavedFormBatchExportView sender, LoadBatchExportFormsEventArgs args)
        {
            BeginBackgroundCommand("Загрузка отчетов...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // The new dataset replaces SimpleModel.Reports as a whole. Print settings
                    // tables added earlier by OnValuesSelected are therefore not kept.
                    SimpleModel.Reports =
                        LoadFormDataModel.GetReportsInPeriod(DataSource,
                            SimpleModel.Identifier.Period.Year,
                            SimpleModel.Identifier.Period.Type,
                            SimpleModel.Identifier.Period.Number,
                            args.BudgetLinks,
                            new LoadDataContext(false));

                    DataTable reports = SimpleModel.Reports.Tables[0];
                    // Rows with an empty LINK_SAVED_FORM have no saved version, so they are left
                    // out. Each form link appears once.
                    List<int> formLinks = reports.Rows.Cast<DataRow>()
                        .Where(dr => !Utils.IsNullOrDBNullOrEmpty(dr["LINK_SAVED_FORM"])).Select(dr => (int)dr["LINK_FORM"])
                                                .Distinct().ToList();
                    // The extra -1 keeps the IN list from ever being empty, so the filter stays
                    // valid when no saved reports exist. Forms 3 and 7 give "[LINK_FORM] IN
                    // (3,7,-1)".
                    formLinks.Add(-1);

                    // Every CHECKED flag is reset so no earlier selection carries into the new
                    // list. AcceptChanges then keeps those resets from showing as pending edits.
                    foreach (DataRow dr in SimpleModel.Forms.Rows)
                    {
                        dr["CHECKED"] = false;
                    }
                    SimpleModel.Forms.AcceptChanges();

                    SimpleModel.Forms.DefaultView.RowFilter = String.Format("[{0}] IN ({1})", "LINK_FORM", StringHelper.ToString<int>(formLinks, ','));

                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    View.AfterLoadBatchExportForms(SimpleModel.Forms);
                }).OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                })
                .OnProgress(OnProgress));
        }

        /// <summary>
        /// Runs the export for the selected forms. The protocol table, the path map and the
        /// exported-forms list are created here on the calling thread and captured by the
        /// background lambda. One instance of each is shared by every report in the run.
        /// </summary>
        private void View_CreateBatchExport(ISavedFormBatchExportView sender, CreateBatchExportEventArgs args)
        {
            SerializableDictionary<int, string> pathes = new SerializableDictionary<int, string>();
            List<int> exportedForms = new List<int>();

            DataTable protocol = new DataTable();
            // Protocol columns: message type code and name, form code, action and result text;
            // AddProtocolRow fills them.
            DataSetUtils.AddColumn(protocol, "TYPE", typeof(byte));
            DataSetUtils.AddColumn(protocol, "TYPE_NAME", typeof(string));
            DataSetUtils.AddColumn(protocol, "CODE", typeof(string));
            DataSetUtils.AddColumn(protocol, "ACTION", typeof(string));
            DataSetUtils.AddColumn(protocol, "RESULT", typeof(string));

            // The start entry is written before the background work begins, so it is in the
            // protocol even if the command fails at once.
            SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Info, null, String.Format("{0}: Начало экспорта", DateTime.Now.ToString("G", System.Globalization.CultureInfo.InvariantCulture)), null);

            BeginBackgroundCommand("Выгрузка отчетов...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Info, null, String.Format("{0}: Получение списка отчетов для экспорта", DateTime.Now.ToString("G", System.Globalization.CultureInfo.InvariantCulture)), null);

                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Success, null, String.Format("{0}: Список отчетов получен", DateTime.Now.ToString("G", System.Globalization.CultureInfo.InvariantCulture)), null);

                    // Only reports that have a saved version and belong to one of the selected
                    // forms are exported.
                    DataRow[] drReports =
                        SimpleModel.Reports.Tables[0].Select(String.Format("[{0}] IS NOT NULL AND [{1}] IN ({2})", "LINK_SAVED_FORM", "LINK_FORM", StringHelper.ToString<int>(args.FormLinks, ',')));
                    // CopyToDataTable throws on an empty row set, so when nothing matches an empty
                    // clone of the reports table is used instead.
                    DataTable dtReports = drReports.Length > 0 ? drReports.CopyToDataTable() : SimpleModel.Reports.Tables[0].Clone();

                    if (dtReports.Rows.Count == 0)
                    {
                        SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Info, null, String.Format("{0}: Нет отчетов для выгрузки", DateTime.Now.ToString("G", System.Globalization.CultureInfo.InvariantCulture)), null);
                    }
                    else
                    {
                        for (int i = 0; i < dtReports.Rows.Count; i++)
                        {
                            // Percentage reached before this report: with 5 reports it goes 0, 20,
                            // 40, 60, 80.
                            int delta = i * 100 / dtReports.Rows.Count;
                            DataRow savedFormDescription = dtReports.Rows[i];

                            // A new context is built per report, but ExportedForms, Pathes and
                            // Protocol are the same objects every time, so their contents build up
                            // across the whole run.
                            BatchExportContext context = new BatchExportContext
                            {
                                ExportedForms = exportedForms,
                                Pathes = pathes,
                                Protocol = protocol,
                                RootDirectory = args.Path,
                                SavedFormDescription = savedFormDescription,
                                Settings = args.Settings
                            };

                            // ProcessReport catches no exceptions itself; per-action errors are
                            // caught inside ExportReport and PrintReport.
                            ProcessReport(bgHandler, context, delta);
                        }
                    }

                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    // On success a closing entry is added, the view is told the export finished
                    // and the full protocol is shown.
                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Info, null, String.Format("{0}: Конец пакетной выгрузки.", DateTime.Now.ToString("G", System.Globalization.CultureInfo.InvariantCulture)), null);
                    View.ExportCompleted(true);
                    View.ShowProtocol(protocol);
                }).OnFailed((s3, e3) =>
                {
                    // On failure an error entry with the exception message is added, the error is
                    // shown and logged, and the protocol gathered so far is shown; ExportCompleted
                    // is not called on this path.
                    SimpleModel.AddProtocolRow(protocol, BatchExportProtocolMessageType.Error, null, String.Format("{0}: Конец пакетной выгрузки. Ошибка: {1}", DateTime.Now.ToShortTimeString(), e3.Message), null);
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    View.ShowProtocol(protocol);
                }).OnTerminate((guid) =>
                {
                    // When the command is terminated, the protocol gathered up to that point is
                    // still shown.
                    View.ShowProtocol(protocol);
                    return false;
                }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Decides which of three actions run for one saved report and in what order: export in the
        /// configured formats, printing, and download of attached files. Each action needs both
        /// form configuration and the matching right on the task row. A report whose budget node is
        /// not found is skipped with no protocol entry.
        /// </summary>
        private void ProcessReport(IBackgroundHandler bgHandler, BatchExportContext context, int delta)
        {
            string formCode = context.SavedFormDescription["FORM_CODE"].ToString();

            int linkForm = Convert.ToInt32(context.SavedFormDescription["LINK_FORM"]);
            Core.Tree.INode<DomainObjects.Items.BudgetHierarchyItem> node = SimpleModel.GetBudgetNode(context.SavedFormDescription);

            if (node != null)
            {
                int linkSavedForm = (int)context.SavedFormDescription["LINK_SAVED_FORM"];
                DataRow drForm = SimpleModel.GetFormRow(linkForm);

                // Export runs only when the form row exists and the saved row is not marked
                // deleted. Otherwise the else branch writes a Critical entry.
                if (drForm != null && !SimpleModel.IsSavedRowDeleted(context.SavedFormDescription, SimpleModel.Reports))
                {
                    DataRow drSaved = SimpleModel.GetSavedFormRow(linkSavedForm);
                    DataRow drTask = SimpleModel.GetTaskRow(linkSavedForm);

                    // Export is wanted when the form's EXPORT_FORMAT list is non-empty. A missing
                    // task row, or IS_EXPORT not true, turns it off and writes a NoAccess entry.
                    // Print (IS_PRINT) and files (IS_READ) are checked in the same way.
                    bool isExportFormat = !Utils.IsNullOrDBNullOrEmpty(drForm["EXPORT_FORMAT"]) && ((List<SavedFormExportFormatType>)(drForm["EXPORT_FORMAT"])).Count > 0;
                    if (isExportFormat)
                    {
                        if (drTask == null || !Equals(drTask["IS_EXPORT"], true))
                        {
                            isExportFormat = false;
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoAccess, formCode, "Нет прав", String.Format("{0}: Нет прав на экспорт", formCode));
                        }
                    }
                    bool isPrintForm = !Utils.IsNullOrDBNullOrEmpty(drForm["LINK_PRINT_FORM"]) && ((List<int>)(drForm["LINK_PRINT_FORM"])).Count > 0;
                    if (isPrintForm)
                    {
                        if (drTask == null || !Equals(drTask["IS_PRINT"], true))
                        {
                            isPrintForm = false;
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoAccess, formCode, "Нет прав", String.Format("{0}: Нет прав на печать", formCode));
                        }
                    }

                    // Files are exported only if the form allows it and the saved row reports an
                    // attached file. Equals(true, …) treats DBNull or a missing saved row as
                    // false.
                    bool isExportFiles = Equals(true, drForm["EXPORT_FILES"]) && drSaved != null && Equals(true, drSaved["EXIST_FILE"]);
                    if (isExportFiles)
                    {
                        if (drTask == null || !Equals(drTask["IS_READ"], true))
                        {
                            isExportFiles = false;
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.NoAccess, formCode, "Нет прав", String.Format("{0}: Нет прав на чтение", formCode));
                        }
                    }

                    // The directory is prepared only when at least one action is still allowed
                    // after the rights checks.
                    if (isExportFormat || isPrintForm || isExportFiles)
                    {
                        string path = SimpleModel.PrepareDirectory(node, context.RootDirectory, context.Settings.IgnoreFolderStructure);

                        // The path is keyed by saved form link. The three action methods read it
                        // from this map rather than taking it as a parameter, so they must run
                        // after this step.
                        if (context.Pathes.ContainsKey(linkSavedForm))
                        {
                            context.Pathes[linkSavedForm] = path;
                        }
                        else
                        {
                            context.Pathes.Add(linkSavedForm, path);
                        }

                        // Order matters: export runs before print because PrintReport checks
                        // ExportedForms, which ExportReport fills.
                        if (isExportFormat)
                        {
                            ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}%{2}Экспорт {1} в {3}", delta, formCode, Environment.NewLine, path));
                            ExportReport(context);
                        }

                        if (isPrintForm)
                        {
                            ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}%{2}Печать {1} в {3}", delta, formCode, Environment.NewLine, path));
                            PrintReport(context);
                        }

                        if (isExportFiles)
                        {
                            ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}%{2}Выгрузка прикрепленных файлов {1} в {3}", delta, formCode, Environment.NewLine, path));
                            ExportFiles(context);
                        }
                    }
                }
                else
                {
                    string period = context.SavedFormDescription["PERIOD"].ToString().Trim();
                    string organization = context.SavedFormDescription["ORGANIZATION_NAME"].ToString().Trim();
                    string budget = context.SavedFormDescription["BUDGET_NAME"].ToString().Trim();
                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Critical, formCode, "Отчет", String.Format("Форма:{0}, Период:{1}, Организация:{2}, Бюджет:{3}. Версия отчета находится в корзине", formCode, period, organization, budget));
                }
            }
        }

        /// <summary>
        /// Exports the saved form once for each format in the form's EXPORT_FORMAT list. The
        /// prepared directory path is passed as the target file name argument. A failure for one
        /// format is logged and recorded, and the remaining formats are still tried.
        /// </summary>
        private void ExportReport(BatchExportContext context)
        {
            int linkForm = (int)context.SavedFormDescription["LINK_FORM"];
            int linkSavedForm = (int)context.SavedFormDescription["LINK_SAVED_FORM"];
            string formCode = context.SavedFormDescription["FORM_CODE"].ToString();

            DataRow drForm = SimpleModel.GetFormRow(linkForm);
            if (drForm != null)
            {
                List<SavedFormExportFormatType> exportFormats = (List<SavedFormExportFormatType>)(drForm["EXPORT_FORMAT"]);

                foreach (SavedFormExportFormatType sfeft in exportFormats)
                {
                    // Without a prepared path for this saved form, nothing is exported and nothing
                    // is written to the protocol.
                    if (context.Pathes.ContainsKey(linkSavedForm))
                    {
                        string fileName = context.Pathes[linkSavedForm];

                        try
                        {
                            SavedFormExportModel2.ExportReport(DataSource, linkSavedForm, fileName, sfeft, null);
                            // The saved form link is added once per successful format, so
                            // ExportedForms can hold duplicates. PrintReport only tests whether
                            // the link is present.
                            context.ExportedForms.Add(linkSavedForm);
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, formCode, "Экспорт", String.Format("{0}: Успешный экспорт отчета. Сохранено в {1}", formCode, fileName));
                        }
                        catch (Exception ex)
                        {
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, formCode, "Экспорт", String.Format("{0}: Ошибка при экспорте: {1}", formCode, ex.Message));
                            ErrorHelper.LogError(ex.Message, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints the saved form once for each link in the form's LINK_PRINT_FORM list, saving
        /// results into the prepared directory. A positive link selects that print form and its
        /// template. A link of 0 is neither skipped nor given an override, so it prints with
        /// default settings.
        /// </summary>
        private void PrintReport(BatchExportContext context)
        {
            int linkForm = (int)context.SavedFormDescription["LINK_FORM"];
            int linkSavedForm = (int)context.SavedFormDescription["LINK_SAVED_FORM"];
            string formCode = context.SavedFormDescription["FORM_CODE"].ToString();

            DataRow drForm = SimpleModel.GetFormRow(linkForm);
            if (drForm != null)
            {
                List<int> printForms = (List<int>)(drForm["LINK_PRINT_FORM"]);

                foreach (int printFormLink in printForms)
                {
                    //печатаем только при отсутствии печати одной формы(=-1) и экспорте
                    if (printFormLink < 0 && context.ExportedForms.Contains(linkSavedForm))
                    {
                        SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Warning, formCode, "Печать", String.Format("{0}: Печать отменена, так как выполнен экспорт отчета и экспорт совпадает с печатью", formCode));
                        continue;
                    }

                    if (context.Pathes.ContainsKey(linkSavedForm))
                    {
                        string path = context.Pathes[linkSavedForm];

                        // A one-row table holding the task and saved form links tells the print
                        // handler which report to print.
                        DataTable reports = new DataTable();
                        DataSetUtils.AddColumn(reports, "LINK_TASK", typeof(int));
                        DataSetUtils.AddColumn(reports, "LINK_SAVED_FORM", typeof(int));
                        reports.Rows.Add(context.SavedFormDescription["LINK_TASK"], context.SavedFormDescription["LINK_SAVED_FORM"]);
                        reports.AcceptChanges();

                        string printOptionsTableName = SavedFormBatchExportModel.GetSettingsTableName(linkForm);
                        // Output is saved to the prepared directory with the result action off and
                        // empty reports printed. Excel output and the converter follow the run
                        // settings. Synchronous printing and batch mode are requested.
                        PrintReportEventArgs printReportArgs =
                            new PrintReportEventArgs(SimpleModel)
                            {
                                PrintReports = reports,
                                Override = new PrintOverrideSettings
                                {
                                    SaveDirectory = path,
                                    DisableResultAction = true,
                                    SaveAsExcel = context.Settings.ExcelExport,
                                    PrintEmpty = true,
                                    Converter = context.Settings.Converter
                                },
                                SyncPrint = true,
                                PrintMode = PrintMode.Batch
                            };

                        if (printFormLink > 0)
                        {
                            printReportArgs.Override.PrintFormLink = printFormLink;
                            printReportArgs.Override.TemplateName = SimpleModel.GetTemplate(linkForm, printFormLink);
                        }

                        // Uses the per-form settings stored by OnValuesSelected when the user set
                        // them for this form; otherwise no print options are passed.
                        if (SimpleModel.Reports.Tables.Contains(printOptionsTableName))
                        {
                            printReportArgs.PrintOptions = SimpleModel.Reports.Tables[printOptionsTableName];
                        }


                        try
                        {
                            // The success entry is written only when OnBasePrintReport returns
                            // without throwing. Exceptions are logged and recorded, and the next
                            // print form link is still tried.
                            OnBasePrintReport(View, printReportArgs);
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, formCode, "Печать", String.Format("{0}: Успешная печать формы. Сохранено в {1}", formCode, path));
                        }
                        catch (Exception ex)
                        {
                            SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Error, formCode, "Печать", String.Format("{0}: Ошибка при печати: {1}", formCode, ex.Message));
                            ErrorHelper.LogError(ex.Message, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the saved form's attached files into its prepared directory. There is no
        /// try/catch here, so an exception stops the loop and goes up through ProcessReport to the
        /// background command's failure handler.
        /// </summary>
        private void ExportFiles(BatchExportContext context)
        {
            int linkSavedForm = (int)context.SavedFormDescription["LINK_SAVED_FORM"];
            string formCode = context.SavedFormDescription["FORM_CODE"].ToString();

            if (context.Pathes.ContainsKey(linkSavedForm))
            {
                string path = context.Pathes[linkSavedForm];

                DataTable dt = LoadDataModel.GetSavedFormFileList(DataSource, linkSavedForm, new LoadDataContext(isExists: false, documentsCacheMode: ModelUtils.DocumentsCacheMode(SimpleModel)));

                // The directory is created only when there is at least one file to save.
                if (dt.Rows.Count > 0)
                {
                    PathHelper.CreateDirectory(path);
                }

                foreach (DataRow dr in dt.Rows)
                {
                    int linkFile = (int)dr["LINK_FILE"];
                    string filename = dr["NAME"].ToString();

                    // The folder is listed again for each file, so every saved file raises the
                    // count. Files already written there by export or print also count. With 2
                    // files present, "a.pdf" becomes "3_[file]_a.pdf". Only the top level of the
                    // folder is counted.
                    var files = new DirectoryInfo(path).GetFiles();
                    var fileName = String.Format("{0}_[file]_{1}", (files.Length + 1).ToString(), filename);

                    ReportModel2.LoadAndSaveFile(DataSource, new LoadFileEventArgs(SimpleModel)
                    {
                        FileLink = linkFile,
                        SavedFormLink = linkSavedForm,
                        PathToSave = path,
                        FileName = fileName
                    });

                    // The entry is added after LoadAndSaveFile returns; the saved name with its
                    // number prefix is not recorded, only the original attachment name.
                    SimpleModel.AddProtocolRow(context.Protocol, BatchExportProtocolMessageType.Success, formCode, "Выгрузка прикрепленного файла", String.Format("Успешно выгружен файл {0} у формы {1}", filename, formCode));
                }
            }
        }

        /// <summary>
        /// Deletes every path in the list in the background and builds a result table with one row
        /// per path. The table is handed to AfterDeleteFiles whether the command completes, fails
        /// or is terminated.
        /// </summary>
        private void View_DeleteFiles(ISavedFormBatchExportView sender, DeleteFilesEventArgs args)
        {
            DataTable dt = new DataTable();
            DataSetUtils.AddColumn(dt, "IS_ERROR", typeof(bool));
            DataSetUtils.AddColumn(dt, "IS_ERROR_VIEW", typeof(string));
            DataSetUtils.AddColumn(dt, "FILE", typeof(string));
            DataSetUtils.AddColumn(dt, "MESSAGE", typeof(string));

            BeginBackgroundCommand("Удаление файлов...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    foreach (string path in args.Pathes)
                    {
                        // Each deletion has its own try/catch, so one failed file is recorded as
                        // an error row and the rest are still attempted.
                        try
                        {
                            PathHelper.DeleteFile(path);
                            // IS_ERROR gets 0 for success and 1 for failure, and the display text
                            // goes into IS_ERROR_VIEW. MESSAGE stays DBNull on success.
                            dt.Rows.Add(0, "Успех", path, DBNull.Value);
                        }
                        catch (Exception ex)
                        {
                            dt.Rows.Add(1, "Ошибка", path, ex.Message);
                        }
                    }

                    // Rows are committed so the view receives them as unchanged rather than added.
                    dt.AcceptChanges();

                    result = null;
                    return true;
                })
                .OnCompleted((s2, e2) =>
                {
                    View.AfterDeleteFiles(dt);
                })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    View.AfterDeleteFiles(dt);
                })
                .OnTerminate((guid) =>
                {
                    View.AfterDeleteFiles(dt);
                    return false;
                })
                .OnProgress(OnProgress));
        }

        /// <summary>
        /// Lists every file under the given folder, subfolders included, as name and full path for
        /// the user to choose files to delete.
        /// </summary>
        private void View_GetFilesForDelete(ISavedFormBatchExportView sender, GetFilesForDeleteEventArgs args)
        {
            DataTable dt = new DataTable();
            DataSetUtils.AddColumn(dt, "FILE", typeof(string));
            DataSetUtils.AddColumn(dt, "PATH", typeof(string));

            // A missing folder stops the step before any background work: a warning is shown and
            // ShowDeleteFiles gets null instead of a table.
            if (!Directory.Exists(args.Path))
            {
                ChooseBox.Show(String.Format("Директория '{0}' не существует. Этап удаления файлов пропущен.", args.Path), "Внимание", Core.Utils.ChooseBoxButtons.OK, Core.Utils.ChooseIcons.Warning);
                View.ShowDeleteFiles(null);
                return;
            }

            BeginBackgroundCommand(String.Format("Получение списка файлов {0}...", args.Path),
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    DirectoryInfo dir = new DirectoryInfo(args.Path);

                    // SearchOption.AllDirectories walks every subfolder. An error during the walk,
                    // such as denied access, ends in the failure handler.
                    FileInfo[] files = dir.GetFiles("*.*", SearchOption.AllDirectories);

                    foreach (FileInfo fi in files)
                    {
                        dt.Rows.Add(fi.Name, fi.FullName);
                    }

                    return true;
                })
                .OnCompleted((s2, e2) =>
                {
                    // The view receives the table on completion, on failure and on termination;
                    // after failure or termination it can be empty.
                    View.ShowDeleteFiles(dt);
                })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    View.ShowDeleteFiles(dt);
                })
                .OnTerminate((guid) =>
                {
                    View.ShowDeleteFiles(dt);
                    return false;
                }));
        }

        #endregion
    }
}
