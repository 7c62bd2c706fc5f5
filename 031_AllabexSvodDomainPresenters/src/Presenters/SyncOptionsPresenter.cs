/*
 * After sync options are saved, closes the view. When the outcome identifier asks for it, it also
 * opens a dictionary synchronization presenter for the configured object, using the password held
 * by the view.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    [KnownViewType(typeof(ISyncOptionsView))]
    [KnownModelType(typeof(SyncOptionsModel))]
    public class SyncOptionsPresenter : BaseSvodSimplePresenter<ISyncOptionsView, SyncOptionsModel>
    {
        #region События модели

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // The identifier values and the temporary password are read before base.OnSaved and
            // CloseView run, so they reflect the state at save time.
            bool executeOnClose = ((SyncOptionsIdentifier)OutcomeIdentifier).ExecuteOnClose;
            int objectType = ((SyncOptionsIdentifier)OutcomeIdentifier).ObjectType;
            int objectLink = ((SyncOptionsIdentifier)OutcomeIdentifier).ObjectLink;
            string password = View.TmpPassword();
            
            base.OnSaved(sender, args);

            View.CloseView();            
            // When ExecuteOnClose is false, closing the view is all that happens.
            if (executeOnClose)
            {
                switch (objectType)
                {
                    // Only object type 0 starts a sync. It resolves a UniDictSyncPresenter for
                    // dictionary link objectLink, with a new Guid and the captured password, in a
                    // parent-window-only frame. Any other type opens nothing.
                    case 0:
                        var pres = this.ResolveSimplePresenter<UniDictSyncPresenter>(
                        new UniDictSyncIdentifier()
                        {
                            DictionLink = objectLink,
                            Password = password,
                            Guid = Guid.NewGuid()
                        }, new FrameContext(FrameType.ParentWindowOnly));
                        pres.BeginOpen();
                        break;
                }
            }
        }

        #endregion
    }
}
