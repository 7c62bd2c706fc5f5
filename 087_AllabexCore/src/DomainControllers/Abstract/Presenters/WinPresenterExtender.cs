namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Extender of the presenters of a desktop application: the presenter it serves.
    /// </summary>
    public class WinPresenterExtender : IPresenterExtender
    {
        public WinPresenterExtender(object presenter)
        {
            Presenter = presenter;
        }

        public object Presenter { get; private set; }
    }
}
