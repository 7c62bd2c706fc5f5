using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Revizor.WebLight_core.Services
{
    /// <summary>
    /// View contexts of the web host.
    /// </summary>
    public class ViewContextFactory : IViewContextFactory
    {
    }
}
