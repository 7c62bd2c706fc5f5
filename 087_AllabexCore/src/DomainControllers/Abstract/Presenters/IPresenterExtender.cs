namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Extends the presenters the host opens; each host (desktop, web) registers its own.
    /// </summary>
    public interface IPresenterExtender
    {
    }
}
