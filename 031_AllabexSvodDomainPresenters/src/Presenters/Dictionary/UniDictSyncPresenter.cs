/*
 * After the sync model saves, this presenter hands control to the item presenter for the
 * synchronized dictionary and then closes its own view. The dictionary link comes from the model's
 * outcome identifier.
 */
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
  /// <summary>
  /// Представление синхронзиации с эталонными справочниками
  /// </summary>
  [KnownModelType(typeof(UniDictSyncModel))]
  [KnownViewType(typeof(IUniDictSyncView))]
  public class UniDictSyncPresenter : BaseSvodSimplePresenter<IUniDictSyncView, UniDictSyncModel>
  {
    /// <summary>
    /// Calls the base handler first, then builds a UniDictItemIdentifier from the synced dictionary
    /// link.
    /// </summary>
    public override void OnSaved(object sender, SaveCompleteEventArgs args)
    {
      base.OnSaved(sender, args);
      // получаем представление для отображения данных о строке
      var link = ((UniDictSyncIdentifier) SimpleModel.OutcomeIdentifier).DictionLink;
      var identifier = new UniDictItemIdentifier
      {
        Link = link,
      };
      // The item presenter is resolved by an identifier that holds only the link, and AfterSync is
      // called on it before this view closes.
      var presenter = this.ResolveSimplePresenter<UniDictItemPresenter2>(identifier);
      // запрашиваем обработку данных
      presenter.AfterSync();
      View.CloseView();
    }
  }
}
