/*
 * Binds the check-sum selection view to its model, adding no behaviour beyond the base simple
 * presenter.
 */
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    public class CheckSumsSelectPresenter : BaseSvodSimplePresenter<ICheckSumsSelectView, CheckSumsSelectModel >
    {
    }
}
