using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The desktop host's extension of a presenter: the presenter with the factory of the view
    /// contexts its views are opened in.
    /// </summary>
    public class DesktopPresenterExtender : IPresenterExtender
    {
        public DesktopPresenterExtender(object presenter, IViewContextFactory viewContextFactory)
        {
            Presenter = presenter;
            ViewContextFactory = viewContextFactory;
        }

        public object Presenter { get; }

        public IViewContextFactory ViewContextFactory { get; }
    }
}
