/*
 * Presenter for a dictionary view that links data rows to users and scans a folder in the
 * background. When the "SVOD_USER_LIST" relation is selected, it opens the user admin presenter as
 * a modal picker. The picked user's id and a display label are then written into the model row
 * whose close-code column matches the current key. The "SCAN_FOLDER" operation runs the model's
 * folder scan in the view context and then refreshes the grid status bar.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

public class UserCertImportPresenter : BaseDictionaryPresenter<IUserCertImportView,UserCertImportModel>
{
    public UserCertImportPresenter(BaseDictionaryPresenterDeps<IUserCertImportView, UserCertImportModel> deps) : base(deps)
    {
    }
    
    protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
    {
        // Only this relation gets a modal selector; any other relation returns null.
        if (selectingViewArgs.RelationID == "SVOD_USER_LIST")
            return new SelectablePresenterKey(typeof(UserAdmPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, FrameType.Modal);

        return null;
    }
    
    public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = new CancellationToken())
    {
        if (modifyingContext.RelationID == "SVOD_USER_LIST")
        {
            foreach (var entry in selectedValues)
            {
                // The key comes from the context rather than the entry, so every entry targets the
                // same row and the last entry's values remain.
                var key = (int)modifyingContext.Current;
                // For key 17 this filters on "<CloseCode> = 17"; only the first match is updated,
                // and a miss changes nothing.
                DataRow[] rows = Model.Data.Select($"{Model.CloseCode} = {key}");
                if (rows.Length > 0)
                {
                    rows[0]["LINK_USER"] = Convert.ToInt32(entry["LINK_USER"]);
                    rows[0]["USER"] = $"{entry["LOGIN"]} ({entry["FIO"]})";
                }
            }
        }
        
        // The view receives the selection before the base handling runs.
        await View.SelectAsync(sender, selectedValues, modifyingContext, cancellationToken);
        await base.OnValuesSelectedAsync(sender, selectedValues, modifyingContext, cancellationToken);   
    }
    
    public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
    {    
        // Other operation codes do nothing here and are not passed to the base class.
        if (args.OperationCode == "SCAN_FOLDER")
        {
            await TaskBuilder.FromAsync(async (ct) =>
            {
                await Model.ScanFolderWithCertAsync(args.Additional["Directory"].ToString(), ct);
            }).RunInViewContext(ViewContext, "Поиск сертификатов...");
            
            // Runs only after the scan task has been awaited.
            View.UpdateGridStatusBar();
        }
    }
}
