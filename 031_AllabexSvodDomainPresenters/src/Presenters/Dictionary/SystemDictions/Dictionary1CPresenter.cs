/*
 * Binds the 1C system dictionary view to its model through the generic dictionary presenter,
 * adding no behaviour of its own beyond the base class.
 */
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class Dictionary1CPresenter : BaseDictionaryPresenter<IDictionary1CView, Dictionary1CModel>
    {
        public Dictionary1CPresenter(BaseDictionaryPresenterDeps<IDictionary1CView, Dictionary1CModel> deps) : base(deps)
        {
        }
    }
}
