/*
 * Presenter for route-agreement form settings that lets the user pick unified-dictionary codes for
 * a form type. Each new code is stored as a row of SimpleModel.NastrData.
 * GetSelectablePresenterKey looks up the dictionary behind the current table row in
 * SimpleModel.FormTables and opens a multi-select item picker for it. OnValuesSelected then
 * receives the picked items for the same relation and appends them.
 */
using System;
using System.Data;

using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Events;
using Allabex.Core.Collections;

using Allabex.Svod.DomainModels.RouteAgreement;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.Views.UI.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.Utils;


namespace Allabex.Svod.DomainPresenters.Presenters.RouteAgreement
{
    public class RouteAgreementFormNastrPresenter : BaseSvodSimplePresenter<IRouteAgreementFormNastrView, RouteAgreementFormNastrModel>
    {
        /// <summary>
        /// Only UNIDICT_SELECT is handled. Other relations, and a LINK_TABLE with no matching row
        /// in FormTables, return null, so no picker opens.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case UniDictSelectRelations.UNIDICT_SELECT:
                    int linkTable = Convert.ToInt32(((DataRow)selectingViewArgs.Current)["LINK_TABLE"]);
                    // LINK_TABLE is written into the filter as a plain integer. If several
                    // form-table rows match, only the first one's dictionary link and name are
                    // used.
                    DataRow[] dataRows = SimpleModel.FormTables.Select(String.Format("[{0}] = {1}", UidctFormTablesTableConstants.LINK_TABLE_FIELD, linkTable));

                    if (dataRows.Length > 0)
                    {
                        // The picker lists items of the dictionary given by the sidewall link and
                        // allows several to be chosen. Its frame caption is built from that
                        // table's name.
                        return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter),
                            selectingViewArgs.RelationID,
                            new UniDictItemSelectIdentifier
                            {
                                DictionLink = Convert.ToInt32(dataRows[0][UidctFormTablesTableConstants.LINK_DICTION_SIDEWALL_FIELD]),
                                MultiSelect = true,
                            },
                            new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.View)
                            {
                                FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo()
                                {
                                    Text = String.Format("т. {0}", dataRows[0][UidctFormTablesTableConstants.NAME_FIELD]),
                                },
                            });
                    }
                    break;
            }

            return null;
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case UniDictSelectRelations.UNIDICT_SELECT:
                    // The form-type link is read from a different column than the LINK_TABLE used
                    // when opening the picker, and it tags every row added below.
                    int linkTable = Convert.ToInt32(((DataRow)modifyingContext.Current)["LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK"]);

                    foreach (var selected in selectedValues)
                    {
                        // Skips codes already stored for this form type, so picking the same value
                        // twice adds no duplicate row. The code is put inside quotes in the filter
                        // text, so any quote within a code is doubled to keep the expression valid.
                        if (SimpleModel.NastrData.Select(String.Format("[{0}] = {1} AND [{2}] = '{3}'",
                                RouteAgreementFormNastrModel.LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK_FIELD, linkTable,
                                UniDictItemConstants.CODE_FIELD, Convert.ToString(selected["CODE"]).Replace("'", "''"))).Length == 0)
                        {
                            // Each new row is added before the next selected value is checked, so
                            // a code picked twice within one selection still produces a single
                            // row.
                            DataRow addRow = SimpleModel.NastrData.NewRow();
                            addRow[RouteAgreementFormNastrModel.LINK_ROUTE_AGREEMENT_FORM_TYPE_LINK_FIELD] = linkTable;
                            addRow[UniDictItemConstants.CODE_FIELD] = selected["CODE"];
                            SimpleModel.NastrData.Rows.Add(addRow);
                            addRow.EndEdit();
                        }
                    }
                    break;
            }
        }
    }
}
