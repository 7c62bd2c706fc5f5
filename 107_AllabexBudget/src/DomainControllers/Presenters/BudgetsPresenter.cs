using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Budget.DomainControllers.Presenters
{
    /// <summary>
    /// The choice of the working budget (opened with the main menu).
    /// </summary>
    public class BudgetsPresenter : SimplePresenter
    {
    }
}
