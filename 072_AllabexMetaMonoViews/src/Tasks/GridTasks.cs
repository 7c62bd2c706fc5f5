using Allabex.Core.Tasks;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Meta.Views.Objects;
// ReSharper disable InconsistentNaming

namespace Allabex.Meta.MonoViews.Tasks
{
	/// <summary>
	/// Task wrappers that forward grid actions to the presenters. The second attribute argument
	/// keeps the older plugin names working.
	/// </summary>
	public class GridTasks
	{
		/// <summary>
		/// Отметить неотмеченные новые документы в списке всех списков
		/// </summary>
		/// <param name="presenter">Презентер для списка документов</param>
		/// <param name="outcomeInfo">Исходящая информация для списка документов</param>
		[Task("Meta.Grid.CheckChangedDocuments", new[] { "Allabex.Core.Plugins.GridCheckAllNewDocuments" })]
		public static void GridCheckChangedDocuments(DocumentListPresenter presenter, DocumentListOutcomeInfo outcomeInfo)
		{
			// Marks new documents across all lists that are not yet checked.
			presenter.CheckChangedDocuments(outcomeInfo);
		}

		/// <summary>
		/// Устанавливает текущий фильтр по введённому значению на указанную колонку
		/// </summary>
		/// <param name="presenter">Презентер для вызова функции</param>
		/// <param name="outcomeInfo">Outcome на</param>
		[Task("Meta.Grid.SetFilter", new[] { "Allabex.Meta.Plugins.DocumentPlugins.GridFilter" })]
		public static void GridSetFilter(DocumentPresenter presenter, DocumentOutcomeInfo outcomeInfo)
		{
			// Applies the value the user entered as a filter on the chosen column.
			presenter.SetFilter(outcomeInfo);
		}
	}
}
