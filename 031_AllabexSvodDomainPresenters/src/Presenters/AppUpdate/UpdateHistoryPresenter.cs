/*
 * Pairs the update history view with its model, taking all behaviour from the dictionary presenter
 * base.
 */
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Svod.DomainModels.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	public class UpdateHistoryPresenter : BaseDictionaryPresenterTemplate<IUpdateHistoryView, UpdateHistoryModel>
	{}
}
