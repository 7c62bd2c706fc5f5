using Allabex.Core.DomainControllers.Abstract.Presenters;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// Opens presenters in the web host.
    /// </summary>
    public class WebPresenterOpener : IPresenterOpener
    {
    }
}
