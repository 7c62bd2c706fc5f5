/*
 * Drives the saved-report import form: the view raises events to analyze files, prepare and start
 * an import, open a report or its protocol, run CheckInsideKS and poll progress, and each handler
 * hands model work to BeginBackgroundCommand and reports back to the view when the work completes
 * or fails. The rows of SimpleModel.Outcome.Data.Tables[0] are the shared state: a
 * budget-hierarchy choice rewrites their organization and budget columns and then reloads their
 * Boolean rights columns. The expected order is analyze, then prepare, which may open the print
 * options dialog whose result comes back through OnValuesSelected, then start the import.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Text;

    using Allabex.Core;
    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Presenters;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainControllers.Models;
    using Allabex.Core.DomainModels;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Logging;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Core.Views.Abstract.Frame.FrameInfo;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainModels.Abstract;
    using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
    using Allabex.Svod.DomainModels.Options;
    using Allabex.Svod.DomainObjects.EOD;
    using Allabex.Svod.DomainObjects.ModelIdentifiers;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
    using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
    using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
    using Allabex.Svod.DomainPresenters.Presenters.Options;
    using Allabex.Svod.DomainPresenters.Presenters.Report;
    using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.EOD;
    using Allabex.Svod.Views.UI.EOD.SavedForm;
    using Allabex.Svod.Views.UI.Report;
    using Allabex.Svod.Views.UI.Report.SavedForm;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
    using Allabex.Utilities;
    using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

    /// <summary>
    ///  Презентор формы "Импорт отчетов"
    /// </summary>
    [KnownModelType(typeof(SavedFormImportModel2))]
    [KnownViewType(typeof(ISavedFormImportView))]
    public class SavedFormImportPresenter2 : BaseSvodSimplePresenter<ISavedFormImportView, SavedFormImportModel2>
    {
        /// <summary>
        /// The base subscription runs before the form's own handlers are attached. Each += here
        /// needs a matching -= in UnsubscribeFromViewEvents, or the view keeps a delegate to this
        /// presenter and goes on calling it.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            this.View.AnalyzeFiles += this.view_AnalyzeFiles;
            this.View.PrepareImport += this.view_PrepareImport;
            this.View.StartImport += this.view_StartImport;

            this.View.OpenProtocol += this.view_OpenProtocol;
            this.View.OpenReport += this.view_OpenReport;
            this.View.CheckInsideKS += this.View_CheckInsideKS;
            this.View.GetProgressMessage += this.View_GetProgressMessage;
        }

        /// <summary>
        /// Detaches in the reverse order of SubscribeToViewEvents: the form's own handlers come off
        /// first, and the base class is unsubscribed last.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            this.View.AnalyzeFiles -= this.view_AnalyzeFiles;
            this.View.PrepareImport -= this.view_PrepareImport;
            this.View.StartImport -= this.view_StartImport;

            this.View.OpenProtocol -= this.view_OpenProtocol;
            this.View.OpenReport -= this.view_OpenReport;
            this.View.CheckInsideKS -= this.View_CheckInsideKS;
            this.View.GetProgressMessage -= this.View_GetProgressMessage;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Maps a relation id to the presenter that serves the selection. Ids not matched here fall
        /// through to the base class.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter));
                case "PRINT_OPTIONS":
                    {
                        // For PRINT_OPTIONS, Current must hold a List<Int32> of form links. It is
                        // the SavedFormLinks list that view_PrepareImport puts into the selecting
                        // event.
                        List<Int32> formLinks = (List<Int32>)selectingViewEventArgs.Current;
                        var printOptionsIdentifier = new PrintOptionsIdentifier
                        {
                            Mode = PrintOptionsMode.ImportSavedForm,
                            TreeLinks = formLinks,
                        };
                        // The chosen options come back to OnValuesSelected under the same relation
                        // id, because that id is passed as the key's relation.
                        return new SelectablePresenterKey(typeof(PrintOptionsPresenter), selectingViewEventArgs.RelationID, printOptionsIdentifier, new FrameContext(FrameType.AlphaBlendModal));
                    }
            }

            return base.GetSelectablePresenterKey(selectingViewEventArgs);
        }

        private static void OnLoadError(object s2, Exception e2)
        {
            ErrorHelper.ShowAndLogError(e2.Message, e2);
        }

        /// <summary>
        /// Handles the results of the two selection dialogs opened through
        /// GetSelectablePresenterKey.
        /// </summary>
        public override void OnValuesSelected(
            object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    {
                        // Current is converted to an int and used as the first row index of the
                        // outcome table, whatever its name suggests.
                        var linkOrganization = Convert.ToInt32(modifyingContext.Current);
                        var indexes = new List<int> { linkOrganization };
                        // FOR_ALL counts only when the key is present and converts to true. A
                        // missing key means only the current row changes.
                        var forAll = selectedValues[0].ContainsKey("FOR_ALL") && Convert.ToBoolean(selectedValues[0]["FOR_ALL"]);
                        if (this.View.CheckedRows != null && forAll)
                        {
                            // If a checked row is also the current row, it appears twice and is
                            // processed twice with the same values.
                            indexes.AddRange(this.View.CheckedRows);
                        }

                        foreach (var rowIndex in indexes)
                        {
                            this.ModifyImportRow(rowIndex, selectedValues);
                        }

                        // Rights are loaded in the background only after every listed row has
                        // taken the new organization and budget, because DoUpdateImportRights
                        // reads LINK_FORM from those rows.
                        this.UpdateImportRights(indexes, selectedValues, modifyingContext);
                    }

                    break;
                case "PRINT_OPTIONS":
                    var optionsLinks = (List<Int32>)modifyingContext.Current;
                    var table = (DataTable)selectedValues[0]["DATA"];
                    // The chosen option table is stored in the model before the view is told of
                    // the selection, so the view reads the filled options from SimpleModel.
                    this.SimpleModel.FillOptions(optionsLinks, table);
                    this.View.Selected(sender, selectedValues, modifyingContext, this.SimpleModel);
                    break;
            }
        }

        /// <summary>
        /// Copies the selected hierarchy node into one outcome row. An index at or past the row
        /// count is ignored without error.
        /// </summary>
        private void ModifyImportRow(int rowIndex, DictionaryList selectedValues)
        {
            var nodeValue = selectedValues[0];
            var dataTable = this.SimpleModel.Outcome.Data.Tables[0];
            if (rowIndex >= dataTable.Rows.Count)
                return;

            var row = dataTable.Rows[rowIndex];

            // Код дочернего уровня
            row["LINK_ORGANIZATION"] = nodeValue["LINK_ORGANIZATION"];
            // Codes and names are trimmed before use. For example, code " 01 " and name "Finance"
            // become "01" and, with ShowOrgCodeInBudgetTree on, "[01] Finance".
            var orgCode = nodeValue["ORGANIZATION_CODE"].ToString().Trim();
            var orgName = nodeValue["ORGANIZATION_NAME"].ToString().Trim();
            row["ORGANIZATION_CODE"] = orgCode;
            // Only the display name carries the bracketed code. The ORGANIZATION_CODE column
            // always keeps the bare trimmed code.
            row["ORGANIZATION_NAME"] = this.SimpleModel.ImportSettings.ShowOrgCodeInBudgetTree
                ? $"[{orgCode}] {orgName}"
                : orgName;

            // Код бюджета
            row["LINK_BUDGET"] = nodeValue["LINK_BUDGET"];
            var budgetCode = nodeValue["BUDGET_CODE"].ToString().Trim();
            var budgetName = nodeValue["BUDGET_NAME"].ToString().Trim();
            row["BUDGET_CODE"] = budgetCode;
            row["BUDGET_NAME"] = this.SimpleModel.ImportSettings.ShowBudgetCodeInBudgetTree
                ? $"[{budgetCode}] {budgetName}"
                : budgetName;

            // Параметр, определяющий имеется ли соответствующая запись в ТОФОР:
            row["NODE_EXISTS"] = true;

            // EndEdit closes any pending edit on the row after all the column writes.
            row.EndEdit();
        }

        /// <summary>
        /// Loads form rights for the given rows on a background command, then tells the view of the
        /// selection. A failure is shown and logged.
        /// </summary>
        private void UpdateImportRights(List<int> rowIndexes, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var value = selectedValues[0];
            // executed starts as true except in a web application. The error below is logged only
            // when the web handler has not run by the time BeginBackgroundCommand returns.
            var executed = ApplicationContext.Current.ApplicationType != ApplicationType.WebApplication;
            Loggers.Main.Info($"UpdateImportRights started");
            this.BeginBackgroundCommand(
                "Загрузка прав...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        executed = true;
                        Loggers.Main.Info($"UpdateImportRights BeginBackgroundCommand started");
                        this.DoUpdateImportRights((SerializableDictionary<string>)value, rowIndexes);
                        return true;
                    }).OnCompleted((s, e) =>
                    {
                        // The view is read into a local and checked for null, because the command
                        // can finish after the view is gone.
                        var view = this.View;
                        if (view != null)
                            view.Selected(this.View, selectedValues, modifyingContext, null);
                    }).OnFailed((s3, e3) =>
                    {
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                    }));
            if (!executed)
            {
                Loggers.Main.Error($"UpdateImportRights not executed");
            }
        }

        /// <summary>
        /// For each row index, this queries the current user's full rights on the row's form for
        /// the chosen budget and organization, and writes the Boolean results into that row.
        /// </summary>
        private void DoUpdateImportRights(SerializableDictionary<string> value, List<int> rowIndexes)
        {
            var dataset = this.SimpleModel.Outcome.Data.Tables[0];
            // A null, DBNull or empty link is passed as null to the rights query instead of being
            // converted.
            var linkBudget = !value["LINK_BUDGET"].IsNullOrDBNullOrEmpty()
                ? Convert.ToInt32(value["LINK_BUDGET"])
                : (int?)null;
            var linkOrganization = !value["LINK_ORGANIZATION"].IsNullOrDBNullOrEmpty()
                ? Convert.ToInt32(value["LINK_ORGANIZATION"])
                : (int?)null;
            foreach (var rowIndex in rowIndexes)
            {
                // Indexes past the row count are skipped, and so are rows with no LINK_FORM, so no
                // rights query runs for them.
                if (rowIndex >= dataset.Rows.Count)
                    continue;

                var row = dataset.Rows[rowIndex];
                var linkForm = row["LINK_FORM"];
                if (linkForm.IsNullOrDBNullOrEmpty())
                    continue;

                var formRight = LoadDataModel.GetFormFullRights(
                    this.DataSource,
                    SvodApplication.CurrentUser.UserLink,
                    (int)linkForm,
                    linkBudget,
                    linkOrganization,
                    SvodApplication.CurrentUser.UserTimeStamp,
                    null);
                // Only Boolean columns that also exist in the outcome table are copied. For
                // example, a rights column of type Boolean named the same as a row column
                // overwrites that cell, while string columns or names missing from the row table
                // are ignored.
                foreach (DataColumn col in formRight.Table.Columns)
                {
                    if (col.DataType == typeof(Boolean) && row.Table.Columns.Contains(col.ColumnName))
                    {
                        row[col.ColumnName] = formRight[col.ColumnName];
                    }
                }

                row.EndEdit();
            }
        }

        #region View Event Handlers
        /// <summary>
        /// Analyzes the chosen files in the background and passes the resulting DataSet, or null on
        /// termination or failure, to the view's ShowAnalyzeResult.
        /// </summary>
        private void view_AnalyzeFiles(IBaseDoImportView sender,
            SavedFormImportFilePathArguments args)
        {
            // The identifier is cloned and given a new ShortGuid before it goes to
            // ModifyOutcomeIdentifier, so the change applies to the copy and not to the object
            // SimpleModel.Identifier returns.
            var identifier = (SavedFormImportIdentifier)this.SimpleModel.Identifier.Clone();
            identifier.Guid = ShortGuid.NewGuid();
            this.SimpleModel.ModifyOutcomeIdentifier(identifier);
            var pathes = args.Pathes;
            // ds is captured by both lambdas. The background handler assigns it, and OnCompleted
            // reads it.
            var ds = (DataSet)null;
            this.BeginBackgroundCommand(
                "Анализ файлов для импорта",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    ds = this.SimpleModel.AnalyzeFiles(bgHandler, pathes, args.ExeSelector, this.View.TempDir);
                    return true;
                }).OnProgress(this.OnProgress).OnTerminate(ss =>
                {
                    // On termination the fog is hidden and the view gets a null result, as it does
                    // on failure.
                    ModelUtils.HideFog(this.ViewContext);
                    sender.ShowAnalyzeResult(null);
                    return false;
                }).OnCompleted((sender2, e2) => sender.ShowAnalyzeResult(ds))
                .OnFailed((sender3, e3) =>
                {
                    sender.ShowAnalyzeResult(null);
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }

        /// <summary>
        /// Loads the SHOW_IMPORT_NASTR_DIALOG option, reads the table options of the chosen forms
        /// only when that option is on, and then either opens the print options dialog or moves
        /// straight on to AfterPrepare.
        /// </summary>
        private void view_PrepareImport(IBaseDoImportView sender,
            SavedFormsPrepareImportEventArgs args)
        {
            this.BeginBackgroundCommand(
                "Получение настроек...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    var optionsValues = LoadFormDataModel.GetCalculatedOptionsValues(
                    this.DataSource,
                    new List<string>
                    {
                        "SHOW_IMPORT_NASTR_DIALOG",
                    },
                    new LoadDataContext(
                        false,
                        ModelUtils.SystemObjectsCacheMode(this.SimpleModel)));
                    // The option defaults to true when it has no value, so options are read unless
                    // the option is explicitly off.
                    var showImportNastrDialog = SvodOptionsModel2.GetLogicalValue(optionsValues, "SHOW_IMPORT_NASTR_DIALOG", true);

                    /* Если в настройках отключено отображение формы визуальных настроек таблиц,
                     * то не загружаем данные для формы.
                     * см. #400532 (Добавить на 'Импорт отчетов' индикацию 'долго загружается' (Загрузка настроек...)) */
                    if (showImportNastrDialog)
                    {
                        this.SimpleModel.ReadOptions(args.SavedFormLinks);
                    }

                    return true;
                }).OnCompleted((s, e) =>
                {
                    // HasOptions depends on what ReadOptions loaded. When the options read was
                    // skipped, this branch can still run only if the model already reports options
                    // from earlier state.
                    if (this.SimpleModel.HasOptions)
                    {
                        var eventArgs = new SelectingViewEventArgs.Builder(
                                this.SimpleModel, "PRINT_OPTIONS", args.SavedFormLinks)
                            .Tag(new PrintOptionsViewStateTag(this.SimpleModel.OptionsTree, this.SimpleModel.OptionsOutcomeData))
                            .Build();
                        // This goes through GetSelectablePresenterKey under PRINT_OPTIONS. The tag
                        // carries the already loaded tree and data into the dialog's view state.
                        this.OnValuesSelecting(eventArgs);
                    }
                    else
                    {
                        this.View.AfterPrepare(args.SavedFormLinks);
                    }
                })
                .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        private void view_StartImport(IBaseDoImportView sender, SavedFormsStartImportEventArgs args)
        {
            // An empty selection returns here, so no background import starts.
            if (args.SavedFormLinks.Count <= 0)
                return;
            this.StartImport(args.SavedFormLinks);
        }

        /// <summary>
        /// Transforms the chosen saved forms and saves them in one background command. The save
        /// returns the protocol text shown at the end.
        /// </summary>
        private void StartImport(List<int> savedFormLinks)
        {
            StringBuilder protocol = null;
            this.BeginBackgroundCommand(
                "Импорт отчетов...",
                new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    var transformedData = this.SimpleModel.TransformData(savedFormLinks);
                    protocol = this.SimpleModel.SaveData(bgHandler, savedFormLinks, transformedData);
                    return true;
                })
                .OnFailed((sender2, e2) =>
                {
                    // OnImportFinished is called on both failure and success, so the view leaves
                    // its import state either way.
                    this.View.OnImportFinished();
                    ErrorHelper.ShowAndLogError(e2.Message, e2);
                })
                .OnCompleted((sender3, e3) =>
                {
                    this.View.OnImportFinished();
                    // The task list is reloaded invisibly only outside the web client.
                    if (!SvodApplication.IsWebClient)
                    {
                        ReportTaskListPresenter.Reload(this.DataSource, ViewShowMode.Invisible, true);
                    }

                    this.View.ShowImportResult();
                    // protocol stays null if SaveData returned null, and then no protocol window
                    // is shown.
                    if (protocol != null)
                    {
                        this.View.ShowProtocol(protocol.ToString());
                    }
                })
                .OnProgress(this.OnProgress));
        }

        /// <summary>
        /// Opens the selected report in its own minimizable dialog, titled "Форма", built from the
        /// saved form, task and form links in the event.
        /// </summary>
        private void view_OpenReport(ISavedFormImportView sender, OpenReportEventArgs args)
        {
            var identifier = new ReportIdentifier2
            {
                SavedFormLink = args.SavedFormLink,
                TaskLink = args.TaskLink,
                FormLink = args.FormLink
            };
            var reportPresenter = this.ResolveSimplePresenter<ReportPresenter2>(identifier,
                new FrameContext(FrameType.AutonomousBlendMinimizableDialog)
                {
                    FrameInfo = new FrameInfo
                    {
                        Text = "Форма"
                    },
                    ViewShowMode = ViewShowMode.InvisibleModeless,
                });
            reportPresenter.BeginOpen();
        }

        /// <summary>
        /// Shows the stored import protocol of one saved form as HTML in a modal frame, keyed by
        /// the LinkImportSavedForm link.
        /// </summary>
        private void view_OpenProtocol(ISavedFormImportView sender, OpenReportProtocolEventArgs args)
        {
            var presenter = this.ResolveSimplePresenter<ShowHtmlPresenter>(
                "REPORT_FORM",
                new ShowHtmlIdentifier
                {
                    Link = args.LinkImportSavedForm,
                },
                new FrameContext(FrameType.AlphaBlendModal));
            presenter.BeginOpen();
        }
        #endregion

        /// <summary>
        /// Runs CheckInsideKS by ids on the chosen saved forms only. The other three id lists are
        /// passed empty, and the protocol type is Report.
        /// </summary>
        private void View_CheckInsideKS(ISavedFormImportView sender, CheckInsideRulesEventArgs args)
        {
            ReportCalculationsPresenter.CheckInsideKS(
                this,
                args.SavedFormLinks,
                new List<int>(),
                new List<int>(),
                new List<int>(),
                CheckKSMode.ByIDs,
                KSProtocolType.Report);
        }

        /// <summary>
        /// Fetches the current progress text for the model identifier's Guid on a BackgroundWorker
        /// and shows it in the view's background state.
        /// </summary>
        private void View_GetProgressMessage(ISavedFormImportView sender, ViewEventArgs args)
        {
            string progress = null;
            var builder = new BackgroundWorker();

            builder.DoWork += (s, e) =>
            {
                // DoWork runs off the UI thread, and its result passes to the completion handler
                // through the captured progress variable.
                progress = LoadDataModel.GetStrProgressMessage(this.DataSource, this.SimpleModel.Identifier.Guid, null);
            };

            builder.RunWorkerCompleted += (s, e) =>
            {
                // The worker is disposed first, whether or not a message is shown.
                builder.Dispose();

                // The message is shown only when the view and its context still exist and the text
                // is not null or empty. Otherwise the poll result is dropped.
                if (this.View != null && this.ViewContext != null && !string.IsNullOrEmpty(progress))
                {
                    var bgHandler = this.ViewContext.BackgroundHandler;
                    bgHandler.ShowBgState(0, progress);
                }
            };

            builder.RunWorkerAsync();
        }
    }
}
