using Allabex.Core.DomainControllers.Abstract.Presenters;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// Presenter provider of the web host, which opens no desktop presenters.
    /// </summary>
    public class FakePresenterProvider : IPresenterProvider
    {
    }
}
