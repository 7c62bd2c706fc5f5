using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// What a presenter with a view only is made with: its view, the host's opener and extender.
    /// </summary>
    public record BasePresenterDeps<TView>(TView View, IPresenterOpener PresenterOpener, IPresenterExtender PresenterExtender)
        where TView : IView;
}
