/*
 * Pairs IDomainUsersCreationView with DomainUsersCreationModel through the two attributes and
 * takes all of its behaviour from the dictionary presenter base, adding none.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
	[KnownViewType(typeof(IDomainUsersCreationView))]
	[KnownModelType(typeof(DomainUsersCreationModel))]
	public class DomainUsersCreationPresenter : BaseDictionaryPresenterTemplate<IDomainUsersCreationView, DomainUsersCreationModel> 
	{}
}
