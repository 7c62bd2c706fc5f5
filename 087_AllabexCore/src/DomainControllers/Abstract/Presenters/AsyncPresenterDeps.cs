using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// What an async presenter (<see cref="BaseAsyncPresenter{TView,TModel,TDeps}"/>) is made with; heirs
    /// add their own services to the bundle.
    /// </summary>
    public record AsyncPresenterDeps<TView, TModel>(TView View, IPresenterOpener PresenterOpener, TModel Model, IPresenterExtender PresenterExtender)
        : BasePresenterDeps<TView, TModel>(View, PresenterOpener, Model, PresenterExtender)
        where TView : IView
        where TModel : IAsyncModel;
}
