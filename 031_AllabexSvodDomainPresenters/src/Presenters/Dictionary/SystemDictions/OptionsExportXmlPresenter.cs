/*
 * Presenter for the XML export options that handles three view events: export to a directory, open
 * saved options by link, and save options. Each handler runs its model call as a background
 * command with progress reporting and shows failures through the shared error routine.
 * Subscription adds all three handlers after the base subscriptions, and unsubscription removes
 * them before the base ones.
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
	public class OptionsExportXmlPresenter : BaseDictionaryPresenterTemplate<IOptionsExportXmlView, OptionsExportXmlModel>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			this.View.ExportOptions += View_ExportOptions;
			this.View.OpenOptions += View_OpenOptions;
			this.View.SaveOptions += View_SaveOptions;
		}

		public override void UnsubscribeFromViewEvents()
		{
			this.View.ExportOptions -= View_ExportOptions;
			this.View.OpenOptions -= View_OpenOptions;
			this.View.SaveOptions -= View_SaveOptions;
			base.UnsubscribeFromViewEvents();
		}

		public void View_ExportOptions(IOptionsExportXmlView sender, OptionsExportXmlEventArgs args)
		{
			// The directory is captured in a local for the background lambda and the success
			// message.
			var directoryName = args.DirectoryName;
			this.BeginBackgroundCommand("Экспорт настроек...",
				BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
				{
					result = null;
					SimpleModel.ExportOptions(bgHandler, directoryName);
					return true;
				}).OnCompleted((s2, e2) =>
				{
					EODUtils.ClearTempFolder();
					// A success message and closing the view happen only on the Complete state,
					// while the temporary folder is cleared in every completion state.
					if (e2 == CompleteState.Complete)
					{
						ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", directoryName), "Экспорт", ChooseBoxButtons.OK, ChooseIcons.Information);
						this.View.CloseView();
					}
				}).OnFailed((s3, e3) =>
				{
					EODUtils.ClearTempFolder();
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
				}).OnProgress(this.OnProgress));
		}

		public void View_OpenOptions(IOptionsExportXmlView sender, OptionsOpenXmlEventArgs args)
		{
			// opt starts empty and is filled by the background call, then read in the completion
			// callback.
			string opt = "";
			var link = args.Link;
			this.BeginBackgroundCommand("Открытие настроек...",
				BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
				{
					result = null;
					opt = SimpleModel.OpenOptions(bgHandler, link);
					return true;
				}).OnCompleted((s2, e2) =>
				{
					// e2 is not checked, so the view receives opt in any completion state,
					// possibly still empty.
					sender.OnOpenOptions(opt);
				}).OnFailed((s3, e3) =>
				{
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
				}).OnProgress(this.OnProgress));
		}

		public void View_SaveOptions(IOptionsExportXmlView sender, OptionsSaveXmlEventArgs args)
		{
			// The options text is taken from the event args before the background command starts.
			var opt = args.Opt;
			// The completion handler is empty, so a successful save shows nothing; unlike export,
			// neither open nor save clears the temporary folder.
			this.BeginBackgroundCommand("Открытие настроек...",
				BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
				{
					result = null;
					SimpleModel.SaveOptions(bgHandler, opt);
					return true;
				}).OnCompleted((s2, e2) =>
				{
				}).OnFailed((s3, e3) =>
				{
					Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
				}).OnProgress(this.OnProgress));
		}
	}
}
