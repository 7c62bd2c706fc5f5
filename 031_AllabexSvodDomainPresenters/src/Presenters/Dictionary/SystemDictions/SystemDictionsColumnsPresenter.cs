/*
 * Presenter for the columns of system dictionaries, bound to ISystemDictionsColumnsView and
 * SystemDictionsColumnsModel through BaseDictionaryPresenterTemplate. It adds no members of its
 * own.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public class SystemDictionsColumnsPresenter : BaseDictionaryPresenterTemplate<ISystemDictionsColumnsView, SystemDictionsColumnsModel>
    {
    }
}
