/*
 * Presenter for the posts dictionary, adding nothing to BaseDictionaryPresenterTemplate. It binds
 * IPostsDictionaryView and PostsDictionaryModel through the type arguments.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// The attributes name the same view and model types as the generic arguments.
    /// </summary>
    [KnownViewType(typeof(IPostsDictionaryView))]
    [KnownModelType(typeof(PostsDictionaryModel))]
    public class PostsDictionaryPresenter : BaseDictionaryPresenterTemplate<IPostsDictionaryView, PostsDictionaryModel>
    {
    }
}
