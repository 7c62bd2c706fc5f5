/*
 * Pairs the update statistics view with its model, taking all behaviour from the dictionary
 * presenter base.
 */
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	public class UpdateStatisticsPresenter : BaseDictionaryPresenterTemplate<IUpdateStatisticsView, UpdateStatisticsModel>
	{}
}
