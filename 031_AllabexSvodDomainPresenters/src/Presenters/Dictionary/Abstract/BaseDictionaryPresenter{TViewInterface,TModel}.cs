/*
 * Shortens the three-parameter dictionary presenter base by fixing its dependency type to the
 * standard deps bundle for the same view and model.
 */
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

public abstract class BaseDictionaryPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, BaseDictionaryPresenterDeps<TViewInterface, TModel>>
    where TViewInterface : IBaseDictionaryView
    where TModel : IDictionaryModel
{
    /// <summary>
    /// Adds no logic of its own and passes the deps to the base constructor unchanged.
    /// </summary>
    protected BaseDictionaryPresenter(BaseDictionaryPresenterDeps<TViewInterface, TModel> deps) : base(deps)
    {
    }
}
