/*
 * Presenter that exports a form package to a user-chosen directory. The ExportPackage handler is
 * attached after the base subscriptions and detached before the base unsubscriptions. The export
 * runs as a background command with progress reporting, and the temporary folder is cleared on
 * both completion and failure.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Core.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class FormPackageDictionaryPresenter : BaseDictionaryPresenterTemplate<IFormPackageDictionaryView, FormPackageDictionaryModel>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			this.View.ExportPackage += View_ExportPackage;
		}

		public override void UnsubscribeFromViewEvents()
		{
			this.View.ExportPackage -= View_ExportPackage;
			base.UnsubscribeFromViewEvents();
		}

		public void View_ExportPackage(IFormPackageDictionaryView sender, PackageExportEventArgs args)
		{
			// The directory is copied to a local so that the background lambda and the completion
			// message use the same value.
			var directoryName = args.DirectoryName;
			this.BeginBackgroundCommand("Экспорт форм...",
				BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
				{
					result = null;
					SimpleModel.ExportPackage(bgHandler, directoryName);
					return true;
				}).OnCompleted((s2, e2) =>
				{
					EODUtils.ClearTempFolder();
					// The completion callback can receive states other than Complete; those only
					// clear the temporary folder, and the view stays open with no message.
					if (e2 == CompleteState.Complete)
					{
						ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", directoryName), "Экспорт", ChooseBoxButtons.OK, ChooseIcons.Information);
						this.View.CloseView();
					}
				}).OnFailed((s3, e3) =>
				{
					// Failure also clears the temporary folder before the error is saved and
					// shown.
					EODUtils.ClearTempFolder();
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
				}).OnProgress(this.OnProgress));
		}
	}
}
