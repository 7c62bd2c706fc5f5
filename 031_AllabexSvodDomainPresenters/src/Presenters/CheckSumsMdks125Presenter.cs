/*
 * Presenter for the check sums view, with no behavior beyond its base class.
 */
namespace Allabex.Svod.DomainPresenters.Presenters
{
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.Views.UI;

    public class CheckSumsMdks125Presenter : BaseSvodSimplePresenter<ICheckSumsMdks125View, CheckSumsMdks125Model>
    {
    }
}
