/*
 * Closes the organization sync view after a save with ErrorID 0. It then reloads the organizations
 * dictionary, resolved under the key "DICTIONARY_UCHR", when that dictionary has a view.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    [KnownModelType(typeof(OrgSyncModel))]
    [KnownViewType(typeof(IUniDictSyncView))]
    public class OrgSyncPresenter : BaseDictionaryPresenterTemplate<IOrgSyncView, OrgSyncModel>
    {
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Read before base.OnSaved runs. A save result that is not a SvodSaveResult counts as
            // -1, so only an ErrorID of 0 closes the view.
            int result = (args.SaveResult is SvodSaveResult) ? ((SvodSaveResult)args.SaveResult).ErrorID : -1;
            
            base.OnSaved(sender, args);

            if (result == 0)
            {
                //Обновление грида на вьюшке организации, если он был создан
                View.CloseView();
                var res = this.ResolveSimplePresenter<OrganizationsDictionaryPresenter>("DICTIONARY_UCHR");
                if (res.View != null)
                {
                    res.BeginReload();
                }
            }

        }
    }
}
