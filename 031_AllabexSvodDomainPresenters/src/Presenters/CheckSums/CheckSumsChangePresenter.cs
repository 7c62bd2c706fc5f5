/*
 * Binds the check-sum change view to its model and adds nothing to what the base presenter
 * inherits.
 */
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.Views.UI.CheckSums;

namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    public class CheckSumsChangePresenter : BaseSvodSimplePresenter<ICheckSumsChangeView, CheckSumsChangeModel>
    {
        
    }
}
