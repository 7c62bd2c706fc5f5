namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Opens presenters (with their views) for the host; each host (desktop, web) registers its own.
    /// </summary>
    public interface IPresenterOpener
    {
    }
}
