namespace Allabex.Core.Views.Abstract.ViewContext
{
    /// <summary>
    /// Makes the contexts views are opened in; each host (desktop, web) registers its own.
    /// </summary>
    public interface IViewContextFactory
    {
    }
}
