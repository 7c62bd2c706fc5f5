using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// An async presenter with nothing of its own (its view and model do the work), made with the plain bundle of
    /// its services; an heir without a constructor of its own gets the bundle from the host's factory
    /// (<see cref="PresenterProvider.RegisterFactories"/>, its container).
    /// </summary>
    public class AsyncPresenter<TView, TModel> : BaseAsyncPresenter<TView, TModel, AsyncPresenterDeps<TView, TModel>>
        where TView : IView
        where TModel : IAsyncModel
    {
        public AsyncPresenter(AsyncPresenterDeps<TView, TModel> deps) : base(deps)
        {
        }

        protected AsyncPresenter() : this((AsyncPresenterDeps<TView, TModel>)PresenterProvider.ResolvePresenter(typeof(AsyncPresenterDeps<TView, TModel>)))
        {
        }
    }
}
