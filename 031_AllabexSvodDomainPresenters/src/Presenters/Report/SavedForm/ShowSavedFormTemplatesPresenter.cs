/*
 * Lists saved-form templates through the generic dictionary presenter base and overrides edit, so
 * that editing a row opens the saved form it links to.
 */
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
	/// <summary>
	/// Презентер списка шаблонов сохраненных форм
	/// </summary>
	public class ShowSavedFormTemplatesPresenter : BaseDictionaryPresenterTemplate
		<IShowSavedFormTemplatesView, ShowSavedFormTemplatesModel>
	{
		/// <summary>
		/// Does not call the base version, so base edit handling is skipped.
		/// </summary>
		public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
		{
			// The link from the edited row picks the form, and passing this presenter's DataSource
			// makes the opened form use the same source as the list.
			SavedFormTasks.OpenSavedForm(new SavedFormOpenInfo()
			                             	{
			                             		SavedFormLink = args.Link,
			                             		DataSource = DataSource
			                             	});
		}
	}
}
