namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// The description of the electronic signature (EDS) sub-automat, registered with <see cref="AutomatEDSPresenter"/>.
    /// </summary>
    public class AutomatEDSDesc
    {
    }
}
