/*
 * Shortcut for a form's file list: when exactly one file row exists on a non-web client, that file
 * is opened at once and the view is closed rather than shown.
 */
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class FormFilesPresenter : BaseDictionaryPresenterTemplate<IFormFilesView, FormFilesModel>
	{
		public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
		{
			if (SimpleModel.Data.Rows.Count == 1 && !SvodApplication.IsWebClient)
			{
				// LINK_FILE must hold an int.
				var linkFile = (int)SimpleModel.Data.Rows[0]["LINK_FILE"];
				FilesTasks.OpenFile(this, linkFile);
				// In this branch base.OnOpened is skipped, so the view never finishes opening.
				View.CloseView();
			}
			else
			{
				// Zero or several rows, or a web client, show the list as usual.
				base.OnOpened(viewState);
			}
		}
	}
}
