/*
 * Links rows of a filter dictionary to report forms, organizations or budgets picked in a
 * selection dialog, and pushes rows to a stored procedure for synchronization.
 * GetSelectablePresenterKey picks which selection presenter opens for a relation ID. When values
 * come back, OnValuesSelectedAsync writes them into the checked rows and into the model's
 * Organizations and Budgets link tables, then forwards the selection to the view.
 * BackgroundOperationAsync handles two sync operations by building a data set from the model rows
 * and sending it through SynCsrFilterAsync, then reloading. Export opens a modal export presenter
 * for the checked items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class DictionaryCSRFilterPresenter
        : BaseDictionaryPresenter<IDictionaryCSRFilterView, DictionaryCSRFilterModel>
    {
        public DictionaryCSRFilterPresenter(BaseDictionaryPresenterDeps<IDictionaryCSRFilterView, DictionaryCSRFilterModel> deps)
            : base(deps)
        {
        }

        /// <summary>
        /// Maps a relation ID to the presenter used to pick values for it; any other ID returns
        /// null.
        /// </summary>
        protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "REPORT_GENERATOR":
                    {
                        return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
                    }

                case "BUDGET_HIERARCHY":
                    {
                        // Budget hierarchy selection opens modally, uses today's date as Version,
                        // shows versions, and sets OutcomeSchemaID to "SELECT".
                        BudgetHierarchyIdentifier identifier = new() { Version = DateTime.Today, ShowVersions = true, OutcomeSchemaID = "SELECT" };
                        return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), relationID: "BUDGET_HIERARCHY", outcomeIdentifier: identifier, frameType: FrameType.Modal);
                    }

                case "DICTIONARY_BUDG":
                    {
                        return new SelectablePresenterKey(typeof(BudgetsDictionaryPresenter));
                    }

                default:
                    return null;
            }
        }

        public override async Task OnValuesSelectedAsync(
            object sender,
            DictionaryList selectedValues,
            BaseSelectModifyingContext modifyingContext,
            CancellationToken cancellationToken = default)
        {
            // The same selection is applied to every row from GetCheckedRows(true). linkDict is
            // the row key read from the column named by Model.CloseCode and cast to int, so a
            // non-int value there throws.
            foreach (DataRow dr in View.GetCheckedRows(true))
            {
                int linkDict = (int)dr[Model.CloseCode];
                switch (modifyingContext.RelationID)
                {
                    case "REPORT_GENERATOR":
                        // FORM_CODE holds a comma-separated list of codes. New codes are appended
                        // only if absent, so existing codes are kept rather than replaced: "F1,
                        // F2" with F2 and F3 selected becomes "F1, F2, F3".
                        List<string> forms = dr["FORM_CODE"].ToString().Split(',').Select(form => form.Trim()).ToList();

                        foreach (var value in selectedValues)
                        {
                            if (!forms.Contains(value["CODE"].ToString()))
                            {
                                forms.Add(value["CODE"].ToString());
                            }
                        }

                        // An empty FORM_CODE splits to a single empty entry, which is dropped here
                        // so the result has no leading separator.
                        dr["FORM_CODE"] = string.Join(", ", forms.Where(form => !string.IsNullOrEmpty(form)));

                        break;

                    case "BUDGET_HIERARCHY":
                        // The row's current organization links are the LINK_ORGANIZATION values of
                        // Model.Organizations rows whose key matches linkDict.
                        List<int> organizations = Model.Organizations
                            .Select($"{Model.CloseCode} = {linkDict}")
                            .Select(dr => (int)dr["LINK_ORGANIZATION"])
                            .ToList();
                        List<string> linkNames = [];
                        // Unlike forms, organization links are replaced by the selection: links
                        // not selected are removed, and RemoveTableLinks gets true here and false
                        // for budgets. Existing 1, 2 with 2, 3 selected removes 1 and adds 3.
                        List<int> orgDelete = organizations.Except(selectedValues.Select(value => (int)value["LINK_ORGANIZATION"])).ToList();
                        Model.RemoveTableLinks(linkDict, true, orgDelete);

                        foreach (var value in selectedValues)
                        {
                            if (!organizations.Contains((int)value["LINK_ORGANIZATION"]))
                            {
                                DataRow newRow = Model.Organizations.NewRow();
                                newRow[Model.CloseCode] = linkDict;
                                newRow["LINK_ORGANIZATION"] = value["LINK_ORGANIZATION"];
                                Model.Organizations.Rows.Add(newRow);
                                // Adding the new ID to the list means a value repeated in
                                // selectedValues creates only one link row.
                                organizations.Add((int)value["LINK_ORGANIZATION"]);
                            }

                            // The display text is built from the selection alone, as "code - short
                            // name" for each selected value, and it overwrites ORGANIZATION.
                            linkNames.Add($"{value["ORGANIZATION_CODE"]} - {value["ORGANIZATION_NAME_SHORT"]}");
                        }

                        dr["ORGANIZATION"] = string.Join(", ", linkNames.Where(org => !string.IsNullOrEmpty(org)));

                        break;

                    case "DICTIONARY_BUDG":
                        // Budgets follow the same replace logic as organizations, using
                        // Model.Budgets and LINK_BUDGET. The BUDGET text is built from each
                        // selected value's CODE and NAME.
                        List<int> budgets = Model.Budgets
                            .Select($"{Model.CloseCode} = {linkDict}")
                            .Select(dr => (int)dr["LINK_BUDGET"])
                            .ToList();
                        List<string> linksBudgets = [];

                        List<int> deleteBub = budgets.Except(selectedValues.Select(value => (int)value["LINK_BUDGET"])).ToList();
                        Model.RemoveTableLinks(linkDict, false, deleteBub);
                        foreach (var value in selectedValues)
                        {
                            if (!budgets.Contains((int)value["LINK_BUDGET"]))
                            {
                                DataRow newRow = Model.Budgets.NewRow();
                                newRow[Model.CloseCode] = linkDict;
                                newRow["LINK_BUDGET"] = value["LINK_BUDGET"];
                                Model.Budgets.Rows.Add(newRow);
                                budgets.Add((int)value["LINK_BUDGET"]);
                            }

                            linksBudgets.Add($"{value["CODE"]} - {value["NAME"]}");
                        }

                        dr["BUDGET"] = string.Join(", ", linksBudgets.Where(budget => !string.IsNullOrEmpty(budget)));

                        break;
                }
            }

            // The view receives the selection only after every checked row has been updated.
            await View.SelectAsync(sender, selectedValues, modifyingContext, cancellationToken);
        }

        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            switch (args.OperationCode)
            {
                // Both sync codes share one path, and the operation code itself becomes the stored
                // procedure's mode.
                case "SYNC_CSR":
                case "SYNC_BUDG":
                    {
                        try
                        {
                            await TaskBuilder
                                .FromAsync(async ct =>
                                {
                                    // The payload is a single table named "csrForUpdate" with
                                    // CODE, BEGIN_DATE and END_DATE. For each object link, values
                                    // from the model row with that key are merged into a new
                                    // payload row.
                                    DataSet ds = new DataSet();
                                    DataTable tableTask = new("csrForUpdate");
                                    ds.Tables.Add(tableTask);
                                    tableTask.Columns.Add("CODE", typeof(string));
                                    tableTask.Columns.Add("BEGIN_DATE", typeof(DateTime));
                                    tableTask.Columns.Add("END_DATE", typeof(DateTime));
                                    foreach (int link in args.ObjectLinks)
                                    {
                                        DataRow rowNew = tableTask.AddNewRow();
                                        DataRow rowModel = Model.Data.SelectRow($"{Model.CloseCode}={link}");
                                        rowNew.MergeRow(rowModel);
                                    }

                                    // The sync runs in the view context under the shown title. It
                                    // uses the token ct supplied by TaskBuilder, not the method's
                                    // own token.
                                    await SynCsrFilterAsync(DataSource, args.OperationCode, ds, ct);
                                })
                                .RunInViewContext(ViewContext, "Синхронизация со справочником");

                            // The reload happens only after the sync succeeds. A failure in either
                            // the sync or the reload is saved and shown through ExceptionUtils
                            // instead of propagating to the caller.
                            await ReloadAsync(cancellationToken: token);
                        }
                        catch (Exception e)
                        {
                            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при синхронизации данных", e);
                        }

                                break;
                    }

                default:
                    // Any other operation code is handled by the base presenter.
                    await base.BackgroundOperationAsync(args, token);
                    break;
            }
        }

        /// <summary>
        /// Static, so it can be called without a presenter instance. It wraps the stored procedure
        /// dbo.RV_SYNC_CSR_FILTER, passing mode as the string parameter cMode and saveDs as the
        /// data, which defaults to null. The result comes from SaveDataModel2.SaveDataAsync.
        /// </summary>
        public static async Task<SvodSaveResult> SynCsrFilterAsync(
            DataSource dataSource,
            string mode,
            DataSet saveDs = null,
            CancellationToken cancellationToken = default)
        {
            var sp = new SaveDataIdentifier2()
            {
                EntityID = "SYNC_CSR_FILTER",
                StoredProcedure = "dbo.RV_SYNC_CSR_FILTER",
                StoredProcedureStringParams = new() { { "cMode", mode } },
                SaveData = saveDs
            };
            return await SaveDataModel2.SaveDataAsync(dataSource, sp, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The export identifier carries the model's entity ID and the checked items. The export
        /// presenter is resolved as a modal frame, then opened and built.
        /// </summary>
        protected override async Task OnExportAsync(BaseSvodExportEventArgs args, CancellationToken token)
        {
            var outcomeID = new BaseDictionaryExportIdentifier(Model.EntityID.Value, args.CheckedItems);
            CsrFilterExportPresenter presenter = await PresenterProvider.ResolvePresenterAsync<CsrFilterExportPresenter>(DataSource, outcomeID, FrameType.Modal, token: token);
            await presenter.OpenAndBuildAsync(cancellationToken: token);
        }
    }
}
