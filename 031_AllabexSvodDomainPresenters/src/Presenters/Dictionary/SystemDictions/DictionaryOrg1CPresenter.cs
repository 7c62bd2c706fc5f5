/*
 * Binds the Org1C dictionary view to its model with no behaviour beyond the shared dictionary
 * presenter base.
 */
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class DictionaryOrg1CPresenter : BaseDictionaryPresenterTemplate<IDictionaryOrg1CView, DictionaryOrg1CModel>
	{
	}
}
