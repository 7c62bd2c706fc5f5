/*
 * Declares a presenter bound to the sidewall selection edit view and its model through attributes.
 * It adds no behaviour beyond passing the entity ID to the shared base presenter.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Selection;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
  [KnownViewType(typeof(ISelectionEditSidewallSelectView))]
  [KnownModelType(typeof(SelectionEditSidewallSelectModel))]
  public class SelectionEditSidewallSelectPresenter : BaseSvodPresenter<ISelectionEditSidewallSelectView>
  {
    public SelectionEditSidewallSelectPresenter(string entityID)
      : base(entityID)
    {
    }
  }
}
