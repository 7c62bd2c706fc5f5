/*
 * Binds the saved-form cell comments view to its model through the generic dictionary presenter
 * base and adds no logic of its own.
 */
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
	/// <summary>
	/// Презентер отображения комментариев к ячейкам сохраненной формы
	/// </summary>
	public class SavedFormShowCommentsPresenter : BaseDictionaryPresenterTemplate
		<ISavedFormShowCommentsView, SavedFormShowCommentsModel>
	{
		/// <summary>
		/// Does nothing, so all setup is left to the base class.
		/// </summary>
		public SavedFormShowCommentsPresenter()
		{
		}
	}
}
