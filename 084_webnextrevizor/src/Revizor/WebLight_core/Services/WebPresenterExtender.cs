using Allabex.Core.DomainControllers.Abstract.Presenters;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// Extends the presenters of the web host.
    /// </summary>
    public class WebPresenterExtender : IPresenterExtender
    {
    }
}
