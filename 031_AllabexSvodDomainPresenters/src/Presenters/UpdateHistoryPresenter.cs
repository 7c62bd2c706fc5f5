/*
 * Binds an update history view to its model, adding no behavior beyond the base presenter.
 */
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class UpdateHistoryPresenter : BaseSvodSimplePresenter<IUpdateHistoryView, UpdateHistoryModel>
    {
    }
}
