/*
 * Binds the saved-form copy view to its model through the simple presenter base and adds no logic
 * of its own.
 */
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
	/// <summary>
	/// Презентер копирования сохраненных форм
	/// </summary>
	public class SavedFormsCopyPresenter : BaseSvodSimplePresenter<ISavedFormsCopyView,
		SavedFormsCopyModel>
	{
		public SavedFormsCopyPresenter()
		{
		}
	}
}
