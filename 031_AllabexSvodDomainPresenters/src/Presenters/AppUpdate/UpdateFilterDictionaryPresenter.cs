/*
 * Fills the rows of an update-filter dictionary with items picked from other dictionaries.
 * GetSelectablePresenterKey picks which presenter opens for a relation: report structure, checksum
 * groups or universal dictionary items. OnValuesSelected then writes the picked items into model
 * rows. It either adds a new row, fills the row being edited, or adds a row that copies the edited
 * row's group columns. Picked items whose link is already in the model are skipped, and the view
 * is then told about the selection.
 */
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	public class UpdateFilterDictionaryPresenter : BaseDictionaryPresenterTemplate<IUpdateFilterDictionaryView, UpdateFilterDictionaryModel>
	{
		#region implemented abstract members of PresenterBase

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Each of the three relation ids maps to its picker presenter; any other id returns
            // null.
            switch((selectingViewArgs as SelectingViewEventBaseArgs).RelationID)
            {
                case "REPORT_GENERATOR":
                    return new SelectablePresenterKey(typeof (ReportStructDictionaryPresenter));
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    // The checksum picker also receives the relation id as the second key value.
                    return new SelectablePresenterKey(typeof (CheckSumsPresenter), "CHECK_SUMS_BETWEEN_DOCUMENT");
                case "UNIDICT_ITEM":
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                default:
                    return null;
            }
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            DataRow checkRow = null;
            int relationId = 0;
            // The relation is reduced to 0, 1 or 2 to choose which columns are copied and filled;
            // an unlisted id leaves 0 and is treated like REPORT_GENERATOR.
            switch (modifyingContext.RelationID)
            {
                case "REPORT_GENERATOR":
                    relationId = 0;
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    relationId = 1;
                    break;
                case "UNIDICT_ITEM":
                    relationId = 2;
                    break;
            }
            // With no current row the selection adds a new row, unless nothing was picked or the
            // first picked item is already present.
            if (modifyingContext.Current == null)
            {
                if (!selectedValues.Any())
                {
                    return;
                }
                // CloseCode names the column of the picked row that holds its link, compared with
                // the model rows by GetRowByLink.
                int linkCheck = (int) selectedValues[0][SimpleModel.CloseCode];
                if (SimpleModel.GetRowByLink(linkCheck) != null)
                {
                    return;
                }

                checkRow = SimpleModel.Data.NewRow();
                SimpleModel.Data.Rows.Add(checkRow);
            }
            else
            {
                // Current carries two ints: the selection object type and the link of the row
                // being edited.
                var modifyingObjectAndLink = (object[]) modifyingContext.Current;
                int modifyingObject = (int)modifyingObjectAndLink[0];
                int modifyingLink = (int)modifyingObjectAndLink[1];
                // For other object types the picked values are written straight into this edited
                // row.
                checkRow = SimpleModel.GetRowByLink(modifyingLink);
                // From the value panel a new row is made instead, copying the edited row's group
                // columns so the picks are added beside it.
                if (modifyingObject == (int) TypeObjectSelection.SHOW_VALUE_PANEL_ITEM)
                {
                    if (!selectedValues.Any())
                    {
                        return;
                    }
                    int linkCheck = (int) selectedValues[0][SimpleModel.CloseCode];
                    if (SimpleModel.GetRowByLink(linkCheck) != null)
                    {
                        return;
                    }

                    var exitCheckRow = checkRow;
                    checkRow = SimpleModel.Data.NewRow();
                    // Relation 0 copies KS, STRUCT, DICT and EOD, relation 1 copies only MDKS, and
                    // relation 2 copies STRUCT and VALUE.
                    switch (relationId)
                    {
                        case 0:
                            checkRow["KS"] = exitCheckRow["KS"];
                            checkRow["STRUCT"] = exitCheckRow["STRUCT"];
                            checkRow["DICT"] = exitCheckRow["DICT"];
                            checkRow["EOD"] = exitCheckRow["EOD"];
                            break;
                        case 1:
                            checkRow["MDKS"] = exitCheckRow["MDKS"];
                            break;
                        case 2:
                            checkRow["STRUCT"] = exitCheckRow["STRUCT"];
                            checkRow["VALUE"] = exitCheckRow["VALUE"];
                            break;
                    }
                    SimpleModel.Data.Rows.Add(checkRow);
                }
            }
            // checkRow is null when the edited link is not found in the model; then nothing is
            // written and View.Select is not called.
            if (checkRow != null)
            {
                // Item 0 fills checkRow and each later new item fills a CopyItem copy of it. If
                // items A, B and C are picked with B already present, A goes into checkRow and C
                // into a copy.
                for (int i = 0; i < selectedValues.Count; i++)
                {
                    int linkCheck = (int) selectedValues[i][SimpleModel.CloseCode];
                    if (SimpleModel.GetRowByLink(linkCheck) == null)
                    {
                        var newCheckRow = (i == 0) ? checkRow : SimpleModel.CopyItem(checkRow);
                        switch (relationId)
                        {
                            case 0:
                                newCheckRow["LINK_FORM"] = linkCheck;
                                newCheckRow["FORM_CODE"] = selectedValues[i]["CODE"];
                                newCheckRow["FORM_BEGIN_DATE"] = selectedValues[i]["BEGIN_DATE"];
                                newCheckRow["FORM_END_DATE"] = selectedValues[i]["END_DATE"];
                                break;
                            case 1:
                                newCheckRow["LINK_GROUP"] = linkCheck;
                                newCheckRow["CODE"] = selectedValues[i]["CODE"];
                                newCheckRow["NAME"] = selectedValues[i]["NAME"];
                                newCheckRow["BEGIN_DATE"] = selectedValues[i]["BEGIN_DATE"];
                                newCheckRow["END_DATE"] = selectedValues[i]["END_DATE"];
                                break;
                            case 2:
                                newCheckRow["LINK_DICTION"] = linkCheck;
                                newCheckRow["CODE"] = selectedValues[i]["CODE"];
                                newCheckRow["NAME"] = selectedValues[i]["NAME"];
                                break;
                        }
                    }
                }
                // The view is notified once, after all picked items have been written.
                View.Select(sender, selectedValues, modifyingContext, SimpleModel);
            }
        }

		#endregion
	}
}
