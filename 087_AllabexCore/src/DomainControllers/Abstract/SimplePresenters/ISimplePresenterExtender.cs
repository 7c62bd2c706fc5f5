namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Runs a simple presenter the way its host shows work (desktop: a background handler of the
    /// kind its view context names); each host registers its own.
    /// </summary>
    public interface ISimplePresenterExtender
    {
        void BeginOpen();
    }
}
