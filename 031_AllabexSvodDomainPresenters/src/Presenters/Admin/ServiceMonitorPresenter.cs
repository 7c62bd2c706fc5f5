/*
 * Opens a pop-up user presenter when the user-list relation asks for a selection, and writes the
 * chosen logins back into the matching row of the model's tree. Any other relation falls back to
 * the base presenter's key. The relation ID that builds the key here must match the one checked in
 * OnValuesSelected. The view receives the selection after the write-back.
 */
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public class ServiceMonitorPresenter : BaseDictionaryPresenterTemplate<IServiceMonitorView, ServiceMonitorModel>
    {
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // This literal must equal the one in OnValuesSelected, or chosen users are never
            // written to the row.
            if (selectingViewArgs.RelationID == "SVOD_USER_LIST")
            {
                return new SelectablePresenterKey(typeof(UserAdmPresenter), selectingViewArgs.RelationID,
                    new BaseDictionaryIdentifier
                    {
                        OpenMode = Utils.Enums.BaseDictionaryOpenMode.TablesOnly
                    },
                    FrameType.PopUp,
                    new ViewContextOverride
                    {
                        FrameInfo = new FrameInfo {Text = "Пользователи"}
                    });
            }

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues,
            Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
        {
            if (modifyingContext.RelationID == "SVOD_USER_LIST")
            {
                // Logins "ivanov" and "petrov" become "ivanov, petrov".
                var logins = selectedValues.Select(x => x["LOGIN"]).ToArray();
                var userStr = string.Join(", ", logins);

                // Current can be a DataRow or an int server id.
                var drm = modifyingContext.Current as DataRow;
                if (drm == null)
                {
                    // An id is resolved by filtering Tree on LINK_SERVER and taking the first
                    // match; with no match, nothing is written.
                    var serverId = modifyingContext.Current as int?;
                    if (serverId != null)
                        drm = SimpleModel.Tree
                            .Select($"LINK_SERVER = {serverId}")
                            .FirstOrDefault();
                }

                if (drm != null)
                {
                    drm["USER_RIGHTS"] = userStr;
                    // Commits the edit on the row.
                    drm.EndEdit();
                }
            }

            // Runs for every relation, including the user list after the write-back.
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }
    }
}
