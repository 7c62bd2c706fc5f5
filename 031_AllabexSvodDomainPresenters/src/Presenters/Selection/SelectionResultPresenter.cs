/*
 * Child window presenter for selection results; it adds nothing to its base.
 */
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.Views.UI.Selection;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
    public class SelectionResultPresenter : BaseSvodSimplePresenter<ISelectionResultView, SelectionResultModel>
    {
    }
}
