/*
 * Drives importing saved report forms from files. The view raises events, and each handler runs
 * the model's work in a background command, then pushes the results back to the view. The usual
 * order is: analyse the files, assign a budget and organization to each record, set attributes and
 * options through selection dialogs, then import and show a protocol. The handlers share the
 * DataSet in SimpleModel.Outcome.Data: its first table holds one row per import record keyed by
 * link_import_saved_form, and it also has tabAttributes and tabArchive. The identifier's Guid keys
 * the temporary import data and the progress messages.
 */
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.SelectContexts;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainModels.Utils.Handlers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    [KnownModelType(typeof(SavedFormImportModel))]
    [KnownViewType(typeof(ISavedFormImportView))]
    public partial class SavedFormImportPresenter : BaseSvodSimplePresenter<ISavedFormImportView, SavedFormImportModel>
    {
        /// <summary>
        /// The base subscription runs first and the base unsubscription runs last, so this
        /// presenter's handlers are attached only while the base wiring is in place.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.AnalyzeFiles += view_AnalyzeFiles;
            View.PrepareImport += view_PrepareImport;
            View.StartImport += view_StartImport;            
            View.OpenProtocol += view_OpenProtocol;
            View.OpenReport += view_OpenReport;
            View.CheckInsideKS += View_CheckInsideKS;
            View.GetProgressMessage += View_GetProgressMessage;
            View.SelectFormAttributes += View_SelectFormAttributes;
        }

        /// <summary>
        /// Must detach exactly the handlers attached in SubscribeToViewEvents; a handler left
        /// attached would keep this presenter reachable from the view and would fire after closing.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.AnalyzeFiles -= view_AnalyzeFiles;
            View.PrepareImport -= view_PrepareImport;
            View.StartImport -= view_StartImport;
            View.OpenProtocol -= view_OpenProtocol;
            View.OpenReport -= view_OpenReport;
            View.CheckInsideKS -= View_CheckInsideKS;
            View.GetProgressMessage -= View_GetProgressMessage;
            View.SelectFormAttributes -= View_SelectFormAttributes;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Maps the relation ID of a selection request to the presenter that serves it. The chosen
        /// value later comes back to OnValuesSelected under the same relation ID. Unknown IDs fall
        /// through to the base class.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            string relationID = selectingViewEventArgs.RelationID;
            switch (relationID)
            {
                //Выбор подразделения
                case "BUDGET_HIERARCHY":
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter));

                // Выбор настроек
                case "PRINT_OPTIONS":
                    // Current carries the link_import_saved_form values whose settings are being
                    // edited, as passed from view_PrepareImport.
                    var linkImportSavedForm = (List<int>)selectingViewEventArgs.Current;
                    PrintOptionsIdentifier identifier = new PrintOptionsIdentifier
                    {
                        Mode = Utils.Enums.PrintOptionsMode.SavedFormAttributesImport,
                        TreeLinks = linkImportSavedForm
                    };

                    return new SelectablePresenterKey(
                        typeof(PrintOptionsPresenter),
                        selectingViewEventArgs.RelationID,
                        identifier,
                        new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog));

                case "ID_REPORT_FORM_ATTRIBUTES":
                    // View_SelectFormAttributes packs the report description under
                    // "SAVED_FORM_DATA" in the filter it sends as Current; it is unpacked here and
                    // handed to the attribute selector as REPORT_FORM.
                    var reportDescription = (NewReportDescription)((SerializableDictionary<string>)selectingViewEventArgs.Current)["SAVED_FORM_DATA"];                    
                    return
                        new SelectablePresenterKey(
                            typeof(NotCreatedReportsAttributesSelectPresenter),
                            selectingViewEventArgs.RelationID,
                            new BaseDictionaryIdentifier
                            {
                                AdditionalParams = new SerializableDictionary<string, object>
                                {
                                    {"REPORT_FORM", reportDescription}
                                }
                            },
                            new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Dialog)
                            {
                                FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                                {
                                    Text = "Выберите атрибуты"
                                }
                            });
            }

            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }

        /// <summary>
        /// Deletes every file listed in the tabArchive table before clearing the temp data. The
        /// trimmed FILE_NAME is used, so padded values from the table still match the path on disk.
        /// </summary>
        public override void OnClosing()
        {
            var outcome = SimpleModel.Outcome;

            if (outcome != null && outcome.Data != null)
            {
                var ds = outcome.Data;

                if (ds.Tables.Contains("tabArchive"))
                {
                    foreach (DataRow r in ds.Tables["tabArchive"].Rows)
                    {
                        PathHelper.TryAsyncDeleteFile(r["FILE_NAME"].ToString().Trim());
                    }
                }
            }

            ClearTempData();

            base.OnClosing();
        }

        /// <summary>
        /// Applies a value picked in a selection dialog, branching on the relation ID that
        /// GetSelectablePresenterKey used to open that dialog.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {            
            switch (modifyingContext.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    // Current is the index of the row that opened the budget dialog. When the
                    // returned value has FOR_ALL set to true, every row checked in the view gets
                    // the same budget.
                    var value = Convert.ToInt32(modifyingContext.Current);
                    List<int> index = new List<int> { value };
                    if (View.CheckedRows != null &&
                        ((List<SerializableDictionary<string>>)selectedValues)[0].ContainsKey("FOR_ALL") &&
                        Convert.ToBoolean(((SerializableDictionary<string>)((List<SerializableDictionary<string>>)selectedValues)[0])["FOR_ALL"]))
                    {
                        index.AddRange(View.CheckedRows);
                    }
                    // The clicked row may also be among the checked rows. Distinct keeps it from
                    // being filled twice and from appearing twice in the rights update; for
                    // example, [2, 0, 2, 5] becomes [2, 0, 5].
                    index = index.Distinct().ToList();

                    foreach (int i in index)
                    {
                        ModifyImportRow(i, selectedValues);
                    }

                    // Rights are updated in a background command after the rows are filled; the
                    // view is refreshed only when that command completes.
                    UpdateImportRights(index, selectedValues, modifyingContext);

                    break;

                case "PRINT_OPTIONS":
                    var linkImportSavedForm = (List<int>)modifyingContext.Current;
                    DataTable dtOptions = (DataTable)((List<SerializableDictionary<string>>)selectedValues)[0]["DATA"];

                    // The first selected item's "DATA" table holds the edited settings; the model
                    // stores them for the listed import records.
                    SimpleModel.FillOptions(linkImportSavedForm, dtOptions);

                    View.Select(sender, selectedValues, modifyingContext, SimpleModel);
                    break;

                case "ID_REPORT_FORM_ATTRIBUTES":


                    // LINK_SAVED_FORM is the link_import_saved_form value that
                    // View_SelectFormAttributes put into the filter, not a row index.
                    int linkSavedForm = Convert.ToInt32(((SerializableDictionary<string>)modifyingContext.Current)["LINK_SAVED_FORM"]);

                    // Existing attribute rows for this import record are deleted first, so the new
                    // selection replaces the old one instead of adding to it.
                    DataRow[] drs = SimpleModel.Outcome.Data.Tables["tabAttributes"].Select(
                        string.Format("[link_import_saved_form]={0}", linkSavedForm));

                    foreach (var dr in drs)
                        dr.Delete();

                    // The sender is the attribute selector that GetSelectablePresenterKey opened
                    // for this relation, so its AttributesManager holds the attributes the user
                    // confirmed.
                    var attributesManager = ((NotCreatedReportsAttributesSelectPresenter)sender).SimpleModel.AttributesManager;

                    // Adds one tabAttributes row per task attribute, linked to the import record
                    // and to the form attribute.
                    foreach (var kvp in attributesManager.TaskAttributes)
                    {
                        DataRow drNew = SimpleModel.Outcome.Data.Tables["tabAttributes"].NewRow();
                        drNew["link_import_saved_form"] = linkSavedForm;
                        drNew["LINK_ATTRIBUTE_FORM"] = kvp.Value.FormAttributeLink;

                        AttributeDescription attributeDescription = attributesManager.AttributesDictionary[kvp.Value.AttributeLink];
                        var attributeValue = ReportAttributesManager.GetAttributeValue(((List<SerializableDictionary<string>>)selectedValues)[0], attributeDescription);

                        // Dictionary attributes store the chosen row link plus its display text in
                        // STRING. Parameter attributes store a numerical value in VALUE or a
                        // string value in STRING. Any other type or value type leaves those
                        // columns unset.
                        switch (attributesManager.AttributesDictionary[kvp.Value.AttributeLink].AttributeType)
                        {
                            case Utils.Constants.SvodAttributeType.Dictionary:
                                drNew["LINK_DICTION_ROW"] = attributeValue;
                                drNew["STRING"] = attributesManager.GetAttributeDisplayValue(((List<SerializableDictionary<string>>)selectedValues)[0], attributeDescription);
                                break;
                            case Utils.Constants.SvodAttributeType.Parameter:
                                switch (attributesManager.AttributesDictionary[kvp.Value.AttributeLink].AttributeValueType)
                                {
                                    case Utils.Constants.SvodAttributeValueType.Numerical:
                                        drNew["VALUE"] = attributeValue;
                                        break;
                                    case Utils.Constants.SvodAttributeValueType.String:
                                        drNew["STRING"] = attributeValue;
                                        break;
                                }
                                break;
                        }

                        SimpleModel.Outcome.Data.Tables["tabAttributes"].Rows.Add(drNew);

                        drNew.EndEdit();
                    }

                    // The import record itself gets a readable label of the chosen attributes,
                    // shown next to it in the list.
                    drs = SimpleModel.Outcome.Data.Tables[0].Select(
                        string.Format("[link_import_saved_form]={0}", linkSavedForm));

                    if (drs.Any())
                    {
                        drs[0]["attribute_label"] = attributesManager.GetAttributesLabel(((List<SerializableDictionary<string>>)selectedValues)[0]); 
                        drs[0].EndEdit();
                    }

                    View?.Select(View, selectedValues, modifyingContext, null);
                    break;
            }
        }
         
        /// <summary>
        /// Заполняет запись для импорта. Данные подставляет из выбраного подразделения
        /// </summary>
        /// <param name="rowIndex">Строка, для которой устанавливаются данные</param>
        /// <param name="selectedValues">Параметры подразделения</param>
        private void ModifyImportRow(int rowIndex, DictionaryList selectedValues)
        {
            // Only the first selected item is used. The index is checked against the first table
            // of SimpleModel.Outcome, and an index past the last row is silently ignored.
            var budgetData = (SerializableDictionary<string>)selectedValues[0];
            var dt = SimpleModel.Outcome.Data.Tables[0];
            if (rowIndex < dt.Rows.Count)
            {
                var row = dt.Rows[rowIndex];
                row["LINK_ORGANIZATION"] = budgetData["LINK_ORGANIZATION"];
                string orgCode = budgetData["ORGANIZATION_CODE"].ToString().Trim();
                string orgName = budgetData["ORGANIZATION_NAME"].ToString().Trim();
                row["ORGANIZATION_CODE"] = orgCode;
                // Codes and names are trimmed. With the option on, code "01" and name "Finance"
                // give "[01] Finance"; with it off, just "Finance". The budget name below follows
                // the same rule under its own option.
                row["ORGANIZATION_NAME"] = SimpleModel.ImportSettings.ShowOrgCodeInBudgetTree ? string.Format("[{0}] {1}", orgCode, orgName) : orgName;

                row["LINK_BUDGET"] = budgetData["LINK_BUDGET"];
                string budgetCode = budgetData["BUDGET_CODE"].ToString().Trim();
                string budgetName = budgetData["BUDGET_NAME"].ToString().Trim();
                row["BUDGET_CODE"] = budgetCode;
                row["BUDGET_NAME"] = SimpleModel.ImportSettings.ShowBudgetCodeInBudgetTree ? string.Format("[{0}] {1}", budgetCode, budgetName) : budgetName;

                row.EndEdit();
            }
        }

        /// <summary>
        /// Обновляет права на запись импорта
        /// </summary>
        /// <param name="rowIndexes">Список строк, для которых обновляются права</param>
        /// <param name="selectedValues">Значение выбраного подразделения</param>
        /// <param name="modifyingContext">Параметр селекта</param>
        private void UpdateImportRights(List<int> rowIndexes, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // Only the first selected item is passed to the background work.
            var value = ((List<SerializableDictionary<string>>)selectedValues)[0];
            // On a client application, executed starts false and only the background delegate sets
            // it. If the delegate has not run by the time BeginBackgroundCommand returns, the
            // error below is logged; other application types never log it.
            bool executed = !(ApplicationContext.Current.ApplicationType == ApplicationType.Client);
            Loggers.Main.Info("UpdateImportRights started");
            BeginBackgroundCommand(
                "Загрузка прав...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;
                    executed = true;
                    Loggers.Main.Info("UpdateImportRights BeginBackgroundCommand started");
                    DoUpdateImportRights(bghandler, value, rowIndexes);
                    return true;
                })
                    .OnCompleted((s, e) =>
                    {
                        // The view is refreshed only if it supports selection, and only after the
                        // rights are set.
                        var viewForModify = View as ISelectedView;
                        if (viewForModify != null)
                            viewForModify.Select(View, selectedValues, modifyingContext, null);
                    })
                    .OnFailed((s, e) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e)), null);
            if (!executed)
                Loggers.Main.Error("UpdateImportRights not executed");
        }

        /// <summary>
        /// For each listed row that has a form link, sets to true every bool or int column whose
        /// name starts with "is_" or "saved_form_status_", ignoring case. Rows without LINK_FORM
        /// and indexes past the last row are skipped.
        /// </summary>
        private void DoUpdateImportRights(IBackgroundHandler bghandler, SerializableDictionary<string> value, List<int> rowIndexes)
        {
            var table = SimpleModel.Outcome.Data.Tables[0];
            foreach (int i in rowIndexes)
            {
                if (i < table.Rows.Count)
                {
                    var r = table.Rows[i];
                    if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(r["LINK_FORM"]))
                    {
                        foreach (DataColumn col in r.Table.Columns)
                        {
                            if (col.DataType == typeof(bool) || col.DataType == typeof(int))
                            {
                                if (col.ColumnName.StartsWith("is_", StringComparison.InvariantCultureIgnoreCase) ||
                                    col.ColumnName.StartsWith("saved_form_status_", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    r[col.ColumnName] = true;
                                }
                            }
                        }
                        r.EndEdit();
                    }
                }
            }
        }

        private void view_AnalyzeFiles(IBaseDoImportView sender, SavedFormImportFilePathArguments args)
        {
            // Each analysis gets a fresh Guid on a cloned identifier. The previous Guid is kept so
            // that the temporary data of the last run can be cleared inside the background
            // command; an empty Guid means there was no earlier run.
            var oldGuid = SimpleModel.Identifier.Guid;
            var obj = (SavedFormImportIdentifier)SimpleModel.Identifier.Clone();
            obj.Guid = (Guid)ShortGuid.NewGuid();
            SimpleModel.ModifyOutcomeIdentifier(obj);
            var pathes = args.Pathes;
            DataSet ds = null;

            BeginBackgroundCommand(
                "Анализ файлов для импорта",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Resetting the progress source makes View_GetProgressMessage read progress
                    // from the presenter's own DataSource during this analysis.
                    SimpleModel.ProgressMessageDataSource = null;
                    if (oldGuid != Guid.Empty)
                        LoadDataModel2.ClearSavedFormImportTempData(bgHandler, oldGuid, new LoadDataContext2(DataSource));
                    
                    ds = SimpleModel.AnalyzeFiles(bgHandler, pathes, args.ExeSelector, View.TempDir);
                    // Picks records that have a period date but neither a budget nor an
                    // organization. Only these are matched against the budget tree.
                    var rows = ds.Tables[0].Select("link_budget is null and link_organization is null and period_date is not null");

                    if (rows.Any())
                    {
                        var budgetTreeVersionsList = LoadDataModel2.GetBudgetTreeVersionsList(bgHandler, new LoadDataContext2(DataSource));
                        var dictBudgets = LoadDataModel2.GetDictBudgets(bgHandler, null, new LoadDataContext2(DataSource));
                        var dictOrgTypes = LoadDataModel2.GetDictOrgTypes(bgHandler, null, new LoadDataContext2(DataSource));

                        // Trees are cached by history link. Records whose dates fall into the same
                        // tree version share one load; for example, five records in one version
                        // cost one tree query instead of five.
                        var treeNodesCache = new Dictionary<int, DataTable>();
                        // IF_NODE_IS_NOT_DEFINED, false by default, decides whether a record may
                        // be filled automatically when the tree has exactly one node.
                        var calculatedOptions = LoadDataModel2.GetCalculatedOptionsValues(bgHandler, new List<string> { "IF_NODE_IS_NOT_DEFINED" }, new LoadDataContext2(DataSource));
                        var singleRecordIfNodeIsNotDefined =
                          SvodOptionsModel.GetLogicalValue(calculatedOptions, "IF_NODE_IS_NOT_DEFINED", false);

                        foreach (var r in rows)
                        {
                            var dt = Convert.ToDateTime(r["period_date"]);
                            var linkHistory = BudgetHierarchyModel2.GetHistoryLink(budgetTreeVersionsList, dt);
                            DataTable nodes;
                            if (treeNodesCache.ContainsKey(linkHistory))
                            {
                                nodes = treeNodesCache[linkHistory];
                            }
                            else
                            {
                                var orgs = LoadDataModel2.GetDictOrganizations(bgHandler, null, dt, new LoadDataContext2(DataSource));
                                nodes = LoadDataModel2.GetBudgetTreeForUser(bgHandler, linkHistory, new LoadDataContext2(DataSource));
                                nodes = BudgetHierarchyModel2.ConfigureVersionsTable(bgHandler, DataSource, nodes, dictBudgets, orgs, dictOrgTypes);

                                treeNodesCache.Add(linkHistory, nodes);
                            }

                            // The index taken from the analysis table is applied by
                            // ModifyImportRow to the first table of SimpleModel.Outcome, so the
                            // two must have the same row order. The single tree node is passed in
                            // the same dictionary shape the budget selector returns.
                            if (nodes.Rows.Count == 1 & singleRecordIfNodeIsNotDefined)
                            {
                                ModifyImportRow(ds.Tables[0].Rows.IndexOf(r), new DictionaryList(
                                    new[] { new SerializableDictionary<string>(nodes.Rows[0].ToDictionary()) }));
                            }

                            // The node count is recorded whenever the tree has more than one node.
                            // Each such record overwrites the value, so the last one processed
                            // wins.
                            if (nodes.Rows.Count > 1)
                            {
                                SimpleModel.BudgetTreeNodeCount = nodes.Rows.Count;
                            }
                        }
                    }
                    return true;
                })
                .OnTerminate((s) =>
                {
                    // A user-cancelled analysis hides the overlay, clears the view's result and
                    // the temporary data, and ends softly.
                    ViewUtils.HideFog(ViewContext);
                    sender.ShowAnalyzeResult(null);
                    ClearTempData();
                    return TerminationType.Soft;
                })
                .OnCompleted((sender2, e) =>
                {
                    // The result is shown only on normal completion; the failure path shows an
                    // empty result and an error instead.
                    if (e == CompleteState.Completed)
                    {
                        sender.ShowAnalyzeResult(ds);
                    }
                })
                .OnFailed((sender3, e) =>
                {
                    sender.ShowAnalyzeResult(null);
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при анализе импортируемых файлов", e);
                })
                .OnProgress(OnProgress),
                null);
        }

        /// <summary>
        /// Reads settings before the import. If SHOW_IMPORT_NASTR_DIALOG is off, the default is
        /// true, so missing setting values still lead to reading options.
        /// </summary>
        private void view_PrepareImport(IBaseDoImportView sender, SavedFormsPrepareImportEventArgs args)
        {
            BeginBackgroundCommand(
                "Получение настроек...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    var calculatedOptions = LoadDataModel2.GetCalculatedOptionsValues(bgHandler, new List<string> { "SHOW_IMPORT_NASTR_DIALOG" }, new LoadDataContext2(DataSource));
                    if (SvodOptionsModel.GetLogicalValue(calculatedOptions, "SHOW_IMPORT_NASTR_DIALOG", true))
                    {
                        SimpleModel.ReadOptions(args.SavedFormLinks);
                    }
                    return true;
                })
                .OnCompleted((s, e) =>
                {
                    // When settings exist, the PRINT_OPTIONS dialog opens with the option tree and
                    // data as its state. Its result is applied in OnValuesSelected. Without
                    // settings, the view is told directly that preparation is finished.
                    if (SimpleModel.HasOptions)
                    {
                        var selectEventArgs = new SelectingViewEventArgs.Builder("PRINT_OPTIONS", args.SavedFormLinks)
                            .Tag(new PrintOptionsViewStateTag(SimpleModel.OptionsTree, SimpleModel.OptionsOutcomeData))
                            .Build();
                        OnValuesSelecting(selectEventArgs);
                    }
                    else
                    {
                        View.AfterPrepare(args.SavedFormLinks);
                    }
                })
                .OnFailed((s, e) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e)), null);
        }

        /// <summary>
        /// An empty list of links starts nothing.
        /// </summary>
        private void view_StartImport(IBaseDoImportView sender, SavedFormsStartImportEventArgs args)
        {
            if (args.SavedFormLinks.Count <= 0)
                return;

            StartImport(args.SavedFormLinks);
        }

        /// <summary>
        /// The protocol is written by the background delegate and read in OnCompleted, which runs
        /// after it. A null protocol means nothing is shown.
        /// </summary>
        private void StartImport(List<int> savedFormLinks)
        {
            StringBuilder protocol = null;
            BeginBackgroundCommand(
                "Импорт отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // As in analysis, progress polling falls back to the presenter's DataSource
                    // while saving.
                    SimpleModel.ProgressMessageDataSource = null;
                    protocol = SimpleModel.SaveData(bgHandler, savedFormLinks);
                    return true;
                })   
                .OnFailed((sender, e) => {
                    // The view is told the import has finished even on failure, so it can leave
                    // its import state before the error is shown.
                    View.OnImportFinished();
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
                })
                .OnCompleted((sender, e) => {
                    if (e == CompleteState.Completed)
                    {
                        // The task list reloads only after a successful import; the result and the
                        // HTML protocol are shown after that.
                        ReportTaskListPresenter.AutoReload();
                        View.OnImportFinished();
                        View.ShowImportResult();
                        if (protocol != null)
                            View.ShowHtmlProtocol(protocol.ToString());
                    }
                })
                .OnProgress(OnProgress), null);
        }

        /// <summary>
        /// The data source ID from the view must be a key in AllDataSources, or the lookup throws.
        /// </summary>
        private void view_OpenReport(ISavedFormImportView sender, OpenReportEventArgs args)
        {
            SavedFormTasks.OpenSavedForm(new SavedFormOpenInfo { DataSource = SimpleModel.DataSourcesMap.AllDataSources[args.DataSourceID], SavedFormLink = args.SavedFormLink }); // OpenReport
        }

        private void view_OpenProtocol(ISavedFormImportView sender, OpenReportProtocolEventArgs args)
        {
            SavedFormTasks.ShowSavedFormImportProtocol(SimpleModel.DataSourcesMap.AllDataSources[args.DataSourceID], args.LinkImportSavedForm); // OpenProtocol
        }

        #region КС

        /// <summary>
        /// Runs the KS check inside the reports the view passed, one check entry per saved form.
        /// </summary>
        private void View_CheckInsideKS(ISavedFormImportView sender, SavedFormsOperationEventArgs args)
        {
            //проверка внутри отчетов
            SavedFormCheckKSPresenter.CheckInsideKS(
                this,
                new SavedFormCheckKSContext
                {
                    SavedForms = args.SavedForms.Select(sf => new SavedFormCheckKSInfo(sf)).ToList(),
                    CheckMode = Utils.Enums.CheckKSMode.InsideSavedForms
                });
        }

        #endregion

        /// <summary>
        /// Polls the progress message for the current identifier Guid on a BackgroundWorker. It
        /// reads from the data source the model set for progress, or from the presenter's
        /// DataSource when none is set.
        /// </summary>
        private void View_GetProgressMessage(ISavedFormImportView sender, EventArgs args)
        {
            string progress = null;

            var builder = new BackgroundWorker();
            builder.DoWork += (s2, e2) =>
            {
                progress = LoadDataModel2.GetStrProgressMessage(null, SimpleModel.Identifier.Guid, new LoadDataContext2(SimpleModel.ProgressMessageDataSource ?? DataSource));
            };
            // The worker disposes itself on completion. The message is shown only if the view
            // still exists and the text is not empty, since the presenter may have closed while
            // the query ran.
            builder.RunWorkerCompleted += (s3, e3) =>
            {
                builder.Dispose();
                if (View != null && ViewContext != null && !string.IsNullOrEmpty(progress))
                    ModelUtils.ShowBgState(ViewContext.BackgroundHandler, 0, progress);
            };
            builder.RunWorkerAsync();
        }

        /// <summary>
        /// Only the first selected link is used. A row that fails validation shows its details as
        /// HTML instead of opening the attribute dialog.
        /// </summary>
        private void View_SelectFormAttributes(ISavedFormImportView sender, ObjectGroupOperationEventArgs args)
        {
            var rows = SimpleModel.Outcome.Data.Tables[0].Select($"[link_import_saved_form]={args.ObjectLinks[0]}");
            if (rows.Length != 0)
            {
                var r = rows[0];

                if (!SimpleModel.ValidateRow(r))
                {
                    View.ShowHtmlProtocol(SimpleModel.CreateDetails(r));
                    return;
                }

                string relationId = "ID_REPORT_FORM_ATTRIBUTES";
                // The report description is built from the row's form, budget, organization and
                // period values. These columns must be filled and numeric, or Convert throws. The
                // link is included so OnValuesSelected can find the record again.
                var filter = new SerializableDictionary<string>
                {
                    { "SAVED_FORM_DATA", new NewReportDescription
                    {
                        FormLink = Convert.ToInt32(r["LINK_FORM"]),
                            BudgetLink = Convert.ToInt32(r["LINK_BUDGET"]),
                            OrganizationLink = Convert.ToInt32(r["LINK_ORGANIZATION"]),
                            Year = Convert.ToInt32(r["period_year"]),
                            PeriodType = Convert.ToByte(r["PERIOD_TYPE"]),
                            PeriodNumber = Convert.ToInt32(r["PERIOD_NUMBER"])
                        }
                    },
                    { "LINK_SAVED_FORM", args.ObjectLinks[0] }
                };
                
                // Opens a single-choice attribute dialog through GetSelectablePresenterKey; the
                // confirmed choice comes back to OnValuesSelected under ID_REPORT_FORM_ATTRIBUTES.
                OnValuesSelecting(new SelectingViewEventArgs
                    .Builder(relationId, filter)
                    .Tag(new BaseDictionaryViewStateTag { MultySelect = false })
                    .MultiSelect(false)
                    .Build());
            }
        }
    }
}
