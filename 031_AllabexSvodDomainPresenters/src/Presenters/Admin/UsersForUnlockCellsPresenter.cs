/*
 * Presenter for the users who may unlock cells. It opens UserAdmPresenter as a dialog to pick
 * users and appends them to the first table of the model's outcome data, skipping users already
 * listed.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class UsersForUnlockCellsPresenter : BaseDictionaryPresenterTemplate<IUsersForUnlockCellsView, UsersForUnlockCellsModel> 
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch ((selectingViewArgs as SelectingViewEventBaseArgs).RelationID)
            {
                case "SVOD_USER_LIST":

                    return new SelectablePresenterKey(typeof(UserAdmPresenter), 
                        (selectingViewArgs as SelectingViewEventBaseArgs).RelationID, selectingViewArgs.OutcomeIdentifier,
                        new FrameContext(Core.Views.Abstract.Frame.FrameType.Dialog));

            }
            // Any other relation gets no selection presenter: this returns null rather than
            // deferring to the base class.
            return null;
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            string relationID = modifyingContext.RelationID;
            // Both user relations are merged here, though only SVOD_USER_LIST is opened by this
            // presenter; other relations go to the base class.
            if (relationID == "SVOD_USER_LIST" || relationID == "SVOD_USER_GROUP_LIST")
            {
                foreach (var link in selectedValues)
                {
                    int linkId = Convert.ToInt32(link["LINK_USER"]);
                    // Skips duplicates by LINK_USER: if user 7 is selected twice, the filter
                    // "[LINK_USER] = 7" finds the first row, so only one row is added.
                    if (this.SimpleModel.Outcome.Data.Tables[0].Select(string.Format("[{0}] = {1}", "LINK_USER", linkId)).Length == 0)
                    {
                        DataRow newRow = this.SimpleModel.Outcome.Data.Tables[0].NewRow();
                        newRow["LINK_USER"] = link["LINK_USER"];
                        // The selection's USER column is stored as LOGINAME in the outcome table.
                        newRow["LOGINAME"] = link["USER"];
                        newRow["FIO"] = link["FIO"];
                        this.SimpleModel.Outcome.Data.Tables[0].Rows.Add(newRow);
                        newRow.EndEdit();
                    }
                }
            }
            else base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }
    }
}
