namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of the electronic signature (EDS) sub-automat.
    /// </summary>
    public class AutomatEDSPresenter : AutomatPresenter
    {
    }
}
