using Allabex.Core.DomainControllers.Abstract.SimplePresenters;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// Shows the working business period (opened with the main menu).
    /// </summary>
    public class BusinessPeriodPresenter : SimplePresenter
    {
    }
}
