/*
 * Binds the users-by-region view to its model; every behaviour comes from the generic dictionary
 * presenter base.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    public class UsersListByRegionPresenter : BaseDictionaryPresenterTemplate<IUsersListByRegionView, UsersListByRegionModel>
    {
    }
}
