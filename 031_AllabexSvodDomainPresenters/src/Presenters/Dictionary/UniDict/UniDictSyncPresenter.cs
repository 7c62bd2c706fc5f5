/*
 * Once a save completes, this presenter runs the base save handling and builds an item identifier
 * from the single object link of the model's outcome identifier. It then resolves the matching
 * item presenter, passes it the model's data and column index, and closes the sync view.
 */
#region usings

using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;

#endregion

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    [KnownModelType(typeof(UniDictSyncModel))]
    [KnownViewType(typeof(IUniDictSyncView))]
    public class UniDictSyncPresenter : BaseDictionaryPresenterTemplate<IUniDictSyncView, UniDictSyncModel>
    {
        #region Overrides of SimplePresenter<BaseEntity,IDomainEntityView<BaseEntity>>

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);

            // Single() requires exactly one object link. With zero or several it throws
            // InvalidOperationException, so the rows are not passed on and the view stays open.
            var itemIdentifier = new UniDictItemIdentifier()
                                 {
                                     Link = SimpleModel.OutcomeIdentifier.ObjectLinks.Single()
                                 };

            var itemPresenter = this.ResolveSimplePresenter<UniDictItemPresenter>(itemIdentifier);
            itemPresenter.UpdateRowsFromIXTEREN(SimpleModel.Data, 
                                      SimpleModel.СolNameIdx);
            // The view closes only after the item presenter has received the rows.
            View.CloseView();
        }

        #endregion
    }
}
