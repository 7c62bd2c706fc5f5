namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// An application that makes the presenter of its own login screen.
    /// </summary>
    public interface ICanResolveLoginPresenter
    {
        ILoginPresenter ResolveLoginPresenter();
    }
}
