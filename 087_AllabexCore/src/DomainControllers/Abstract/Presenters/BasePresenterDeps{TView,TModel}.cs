using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// What a presenter with a view and a model is made with.
    /// </summary>
    public record BasePresenterDeps<TView, TModel>(TView View, IPresenterOpener PresenterOpener, TModel Model, IPresenterExtender PresenterExtender)
        : BasePresenterDeps<TView>(View, PresenterOpener, PresenterExtender)
        where TView : IView;
}
