/*
 * Presenter for an extended dictionary view. It maps a selection relation ID to the presenter that
 * picks values, and writes the picked values back into the dictionary row being edited, cloning
 * that row for each extra value. It then runs the model's autofill on the affected rows and passes
 * the selection on to the view. Autofill also runs when a background operation with code
 * "AUTOFILL" brings a row dictionary under "DATA". Export opens a separate export presenter as a
 * modal form through an injected runner.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Расширенный справочник
    /// </summary>
    public class ExtendedDictionaryPresenter : BaseDictionaryPresenter<IExtendedDictionaryView, ExtendedDictionaryModel>
    {
        /// <summary>
        /// Used only by OnExportAsync to open and build the export presenter.
        /// </summary>
        private readonly UiDataRunner<BaseDictionaryExportPresenter> m_baseDictionaryExportPresenterRunner;

        /// <inheritdoc />
        public ExtendedDictionaryPresenter(
            BaseDictionaryPresenterDeps<IExtendedDictionaryView, ExtendedDictionaryModel> deps,
            UiDataRunner<BaseDictionaryExportPresenter> baseDictionaryExportPresenterRunner) : base(deps)
        {
            m_baseDictionaryExportPresenterRunner = baseDictionaryExportPresenterRunner;
        }

        /// <inheritdoc />
        protected override SelectablePresenterKey GetSelectablePresenterKey(Core.Views.Events.SelectingViewEventArgs selectingViewArgs)
        {
            // Relation IDs not listed here give no selectable presenter key (null).
            switch (selectingViewArgs.RelationID)
            {
                // These three relations share the report structure dictionary presenter.
                // OnValuesSelectedAsync decides which columns the chosen CODE is written to.
                case "REPORT_GENERATOR":
                case "FORM_CODE_LIQ":
                case "FORM_CODE_YEAR":
                    return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
                case "BUDGET_HIERARCHY":
                    // The budget hierarchy opens modally at today's version. Reorganized entries
                    // are shown by default only when the model is a liquidation dictionary.
                    var identifier = new BudgetHierarchyIdentifier
                    {
                        Version = DateTime.Today,
                        ShowVersions = true,
                        ShowReorganizedByDefault = Model.IsDictionaryLiquidation,
                        OutcomeSchemaID = "SELECT"
                    };
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY", identifier, Core.Views.Abstract.Frame.FrameType.ModalForm);
                case "CHECK_SUMS_GROUPS":
                    // Opens the base dictionary presenter with the "LIST_MDKS_GROUP" key. The
                    // returned CODE values are joined into the MDKS column.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), "LIST_MDKS_GROUP");
                case "AUTOFILL_GROUP":
                    // Opens CheckSumsPresenter with the "CHECK_SUMS_BETWEEN_DOCUMENT" key. The
                    // returned CODE values are joined into the AUTOFILL_GROUP column.
                    return new SelectablePresenterKey(typeof(CheckSumsPresenter), "CHECK_SUMS_BETWEEN_DOCUMENT");
                default:
                    return null;
            }
        }


        /// <inheritdoc />
        public override async Task OnValuesSelectedAsync(object sender,
            DictionaryList selectedValues,
            BaseSelectModifyingContext modifyingContext,
            CancellationToken cancellationToken = default)
        {
            // Keyed by the value GetValue reads from the Model.CloseCode column, with 0 passed as
            // fallback. Dictionary.Add throws on a duplicate key, so two rows yielding the same
            // value, for example both 0, would throw before autofill.
            var rowsForAutoFill = new Dictionary<int, DataRow>();
            // Current is converted to an int link ID. If no row matches, nothing below runs,
            // including autofill and View.SelectAsync.
            var id = Convert.ToInt32(modifyingContext.Current);
            var rowChange = Model.GetRowByLink(id);
            if (rowChange != null)
            {
                switch (modifyingContext.RelationID)
                {
                    case "REPORT_GENERATOR":
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            // The first selected value overwrites the edited row, and each further
                            // value gets a copy made without autofill rows. For example, three
                            // selected reports give the original row plus two copies, each with
                            // its own FORM_CODE.
                            var dataRow = i == 0 ? rowChange : Model.CopyItem(rowChange, withAutoFillRows: false);
                            dataRow["FORM_CODE"] = selectedValues[i]["CODE"];
                            rowsForAutoFill.Add(dataRow.GetValue(Model.CloseCode, 0), dataRow);
                        }
                        break;
                    case "BUDGET_HIERARCHY":
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            // Unlike the other cases, CopyItem is called here with its default
                            // withAutoFillRows argument.
                            var dataRow = i == 0 ? rowChange : Model.CopyItem(rowChange);
                            // Each column group is written only if the table has it. Link columns
                            // take the raw link, and display columns take the text "code - name".
                            if (dataRow.Table.Columns.Contains("LINK_ORGANIZATION"))
                            {
                                dataRow["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
                                dataRow["ORGANIZATION"] = $"{selectedValues[i]["ORGANIZATION_CODE"]} - {selectedValues[i]["ORGANIZATION_NAME_SHORT"]}";
                            }

                            if (dataRow.Table.Columns.Contains("PPP"))
                            {
                                dataRow["PPP"] = selectedValues[i]["PPP"];
                            }

                            if (dataRow.Table.Columns.Contains("LINK_BUDGET"))
                            {
                                dataRow["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
                                dataRow["BUDGET"] = $"{selectedValues[i]["BUDGET_CODE"]} - {selectedValues[i]["BUDGET_NAME"]}";
                            }

                            rowsForAutoFill.Add(dataRow.GetValue(Model.CloseCode, 0), dataRow);
                        }
                        break;
                    case "CHECK_SUMS_GROUPS":
                        var chekSummmRow = rowChange;
                        // All selected codes go into one cell of the same row, joined by ";". For
                        // example, codes A and B give "A;B", and no copies are made.
                        chekSummmRow["MDKS"] = string.Join(";", selectedValues.Select(value => value["CODE"]));
                        rowsForAutoFill.Add(chekSummmRow.GetValue(Model.CloseCode, 0), chekSummmRow);
                        break;
                    case "FORM_CODE_LIQ":
                        // This case and FORM_CODE_YEAR add nothing to rowsForAutoFill, so autofill
                        // returns early for them. Copies are still made for every value after the
                        // first.
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            var dataRow = i == 0 ? rowChange : Model.CopyItem(rowChange, withAutoFillRows: false);
                            dataRow["FORM_CODE_LIQ"] = selectedValues[i]["CODE"];
                            dataRow["LINK_FORM"] = selectedValues[i]["LINK_FORM"];
                            dataRow["FORM_BEGIN_DATE"] = selectedValues[i]["BEGIN_DATE"];
                            dataRow["FORM_END_DATE"] = selectedValues[i]["END_DATE"];
                        }

                        break;
                    case "FORM_CODE_YEAR":
                        for (var i = 0; i < selectedValues.Count; i++)
                        {
                            var dataRow = i == 0 ? rowChange : Model.CopyItem(rowChange, withAutoFillRows: false);
                            dataRow["FORM_CODE_YEAR"] = selectedValues[i]["CODE"];
                            dataRow["LINK_FORM_YEAR"] = selectedValues[i]["LINK_FORM"];
                            dataRow["FORM_YEAR_BEGIN_DATE"] = selectedValues[i]["BEGIN_DATE"];
                            dataRow["FORM_YEAR_END_DATE"] = selectedValues[i]["END_DATE"];
                        }

                        break;
                    case "AUTOFILL_GROUP":
                        // Joined like MDKS, but the row is not added to rowsForAutoFill, so no
                        // autofill follows.
                        rowChange["AUTOFILL_GROUP"] = string.Join(";", selectedValues.Select(value => value["CODE"]));
                        break;
                }

                // Autofill finishes, or its error is handled, before the view receives the
                // selection.
                await ExecuteAutoFillAsync(rowsForAutoFill, cancellationToken);
                await View.SelectAsync(sender, selectedValues, modifyingContext, cancellationToken);
            }
        }

        /// <inheritdoc />
        public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
        {
            // This operation is handled entirely here. Any other code falls through to the base
            // implementation.
            if (args.OperationCode == "AUTOFILL")
            {
                // Expects a Dictionary<int, DataRow> stored under "DATA". A missing entry reaching
                // here as null is simply ignored by ExecuteAutoFillAsync.
                await ExecuteAutoFillAsync(args.GetAdditional<Dictionary<int, DataRow>>("DATA"), token);
                return;
            }

            await base.BackgroundOperationAsync(args, token);
        }

        private async Task ExecuteAutoFillAsync(Dictionary<int, DataRow> rowsForAutoFill, CancellationToken cancellationToken)
        {
            // A null or empty dictionary returns at once, without starting the progress task in
            // the view.
            if (rowsForAutoFill == null || rowsForAutoFill.Count == 0)
            {
                return;
            }
            try
            {
                // Runs the model's autofill in the view context under the given progress caption.
                // The cancellation token passed to the lambda comes from TaskBuilder, not from
                // cancellationToken.
                await TaskBuilder.FromAsync(async ct => await Model.AutoFillAsync(rowsForAutoFill, ct))
                    .RunInViewContext(ViewContext, "Автозаполнение справочника...");
            }
            catch (Exception e)
            {
                // Every exception is caught here, cancellation included. It is saved and shown
                // instead of rethrown, so the callers carry on.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при автозаполнении", e);
            }
        }

        /// <inheritdoc />
        protected override async Task OnExportAsync(BaseSvodExportEventArgs args, CancellationToken token)
        {
            // Uses the first object code of the outcome identifier, or the entity ID as a string
            // when there is none, together with the items checked in the view.
            var outcomeData =
                new BaseDictionaryExportIdentifier(Model.OutcomeIdentifier.ObjectCodes.FirstOrDefault() ?? Model.EntityID.ToSafeString(), args.CheckedItems);
            // The export presenter opens as a modal form on the same data source and receives the
            // cancellation token.
            await m_baseDictionaryExportPresenterRunner.OpenAndBuildAsync(DataSource, outcomeIdentifier: outcomeData, frameType: Core.Views.Abstract.Frame.FrameType.ModalForm, cancellationToken: token);
        }
    }
}
