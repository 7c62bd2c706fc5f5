/*
 * Connects the updater view to its update model: each private handler takes the view, event
 * arguments and a cancellation token, calls one model operation with that token, and, where the
 * model returns a result, hands it back to the view through a matching Finish method. Load, save,
 * connect and update-check calls are wrapped by TaskBuilder and RunInViewContext with a status
 * message. Download, database update and upload call the model directly. View, Model and
 * ViewContext come from the base presenter.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.AppUpdate;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	[KnownViewContext(Core.Views.Abstract.Frame.FrameType.Normal, CancelPolicy.Silent)]
	public class SvodAdmUpdatePresenter : BaseSvodPresenter<ISvodUpdaterView, SvodAdmUpdateModel>
	{
		/// <summary>
		/// All dependencies go to the base presenter, which supplies the View, Model and
		/// ViewContext used below.
		/// </summary>
		public SvodAdmUpdatePresenter(SvodPresenterDeps<ISvodUpdaterView, SvodAdmUpdateModel> deps)
			: base(deps) { }

		private async Task View_LoadExecutedScriptsAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			// The linked source is disposed when the method returns, after RunInViewContext
			// completes. The lambda ignores its own cancel argument and uses cts.Token.
			using var cts = CancellationTokenSource.CreateLinkedTokenSource(token);
			await TaskBuilder.FromAsync(async cancel => await Model.LoadExecutedScriptsAsync(cts.Token))
				.WithCancellationTokenSource(cts)
				.RunInViewContext(ViewContext, "Загрузка выполненных скриптов...");
		}

		private async Task View_SaveLastPrintedScripsAsync(ISvodUpdaterView sender, ViewEventArgs<bool> args, CancellationToken token)
		{
			await TaskBuilder.FromAsync(async cancel => await Model.SaveLastPrintedScriptsAsync(args.Data, token))
				.RunInViewContext(ViewContext, "Сохранение скриптов...");
		}

		private async Task View_LoadScriptProtocolAsync(ISvodUpdaterView sender, ViewEventArgs<int, int> args, CancellationToken token)
		{
			// The two integers are passed to the model in order, Item1 then Item2.
			await TaskBuilder.FromAsync(async cancel => await Model.LoadScriptProtocolAsync(args.Item1, args.Item2, token))
				.RunInViewContext(ViewContext, "Загрузка протокола...");
		}

		private async Task View_ConnectToServerAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			var result = await TaskBuilder.FromAsync(async cancel =>
			{
				return await Model.ConnectToServerAsync(token);
			}).RunInViewContext(ViewContext, "Подключение...");

			// Runs only after RunInViewContext returns the model's result.
			View.FinishConnect(result);
		}

		private async Task View_CheckUpdatesAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			var result = await TaskBuilder.FromAsync(async cancel =>
			{
				return await Model.CheckUpdatesAsync(token);
			}).RunInViewContext(ViewContext, "Поиск новых версий...");

			View.FinishCheckUpdates(result);
		}

		private async Task View_DownloadUpdatesAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			// Not wrapped in RunInViewContext, so this presenter shows no status message. The same
			// holds for UpdateDbAsync and UploadToDbAsync below.
			UpdateOperationResult<SvodDownloadResultCode> result = await Model.DownloadUpdatesAsync(token);
			View.FinishDownload(result);
		}

		private async Task View_UpdateDbAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			var result = await Model.UpdateDbAsync(token);
			View.FinishUpdateDb(result);
		}

		private async Task View_UploadClientToDbAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			var result = await Model.UploadToDbAsync(token);
			View.FinishUploadToDb(result);
		}

		private async Task View_RemoveLockAsync(ISvodUpdaterView sender, EventArgs args, CancellationToken token)
		{
			// Task.Run unwraps the returned task, so the await waits for RemoveLockAsync itself.
			// If the token is already cancelled, the delegate does not start. No view method is
			// called afterward.
			await Task.Run(() =>
			{
				return Model.RemoveLockAsync(token);
			}, token);
		}
	}
}
