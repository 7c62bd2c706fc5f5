/*
 * Downloads the stored files listed in a saved-form file list. A single-file request from the view
 * is handed to FilesTasks. A group "DOWNLOAD_ALL_FILES" operation instead saves each file in turn
 * through SvodFileLoader, showing progress in the view context, and then reports the target
 * folder. Both paths read the storage type and the alternative path from the model record matched
 * by the file link.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
	public class SavedFormFileListPresenter : BaseDictionaryPresenter<ISavedFormFileListView, SavedFormFileListModel>
	{
		private readonly SvodFileLoader m_svodFileLoader;
		private readonly FilesTasks m_filesTasks;

		public SavedFormFileListPresenter(BaseDictionaryPresenterDeps<ISavedFormFileListView, SavedFormFileListModel> deps, SvodFileLoader svodFileLoader, FilesTasks filesTasks) : base(deps)
		{
			m_svodFileLoader = svodFileLoader;
			m_filesTasks = filesTasks;
		}

		/// <summary>
		/// The handler is attached after the base subscriptions and detached before them, so the
		/// base set-up wraps this presenter's own handler.
		/// </summary>
		protected override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();

			View.LoadFileAsync += View_LoadFileAsync;
		}

		protected override void UnsubscribeFromViewEvents()
		{
			View.LoadFileAsync -= View_LoadFileAsync;

			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Wraps the one requested file in a single-item list. The storage type falls back to
		/// FileSystem through the GetValue default, and PATH from the record becomes the
		/// alternative path.
		/// </summary>
		private async Task View_LoadFileAsync(ISavedFormFileListView sender, LoadFileEventArgs args, CancellationToken token)
		{
			LoadFileDescription file = args.File;
			var fileDataSet = Model.GetRecord(file.FileLink);

			List<SvodLoadFileArguments> fileList = new List<SvodLoadFileArguments>
			{
				new SvodLoadFileArguments
				{
					FileLink = file.FileLink,
					FileName = file.FileName,
					OutputStream = file.OutputStream,
					ParentType = SvodFileParentType.FileView,
					PathToSave = file.PathToSave,
					SavedFormLink = file.SavedFormLink,
					StorageType = fileDataSet.GetValue("STORAGE_TYPE", Utils.Enums.SvodFilesStorageType.FileSystem),
					AlternativePath = fileDataSet.GetString("PATH")
				}
			};
			await m_filesTasks.LoadFileAsync(this, fileList, token);
		}

		/// <summary>
		/// Runs the whole batch as one background task in the view context. On success it shows a
		/// message naming the folder; any exception is logged and shown rather than rethrown.
		/// </summary>
		private async Task LoadFilesAsync(List<LoadFileEventArgs> fileList, CancellationToken cancellationToken)
		{
			try
			{
				await TaskBuilder.FromAsync(async (p, ct) =>
				{
					for (int i = 0; i < fileList.Count; i++)
					{
						// The counter is one-based, so the first of three files reports "1 из 3".
						p.Report(new ProgressInfo($"Загрузка файлов ({i + 1} из {fileList.Count})..."));
						LoadFileDescription file = fileList[i].File;
						// Prefixes each name with its position, so a second file "a.pdf" becomes
						// "2_a.pdf". This changes the caller's description object itself.
						file.FileName = $"{i + 1}_{file.FileName}";
						DataRow fileDataSet = Model.GetRecord(file.FileLink);
						var loadFileArgs = new SvodLoadFileArguments
						{
							FileLink = file.FileLink,
							FileName = file.FileName,
							OutputStream = file.OutputStream,
							ParentType = SvodFileParentType.FileView,
							PathToSave = file.PathToSave,
							SavedFormLink = file.SavedFormLink,
							StorageType = fileDataSet.GetValue("STORAGE_TYPE", Utils.Enums.SvodFilesStorageType.FileSystem),
							AlternativePath = fileDataSet.GetString("PATH")
						};

						await m_svodFileLoader.LoadAndSaveFileAsync(DataSource, loadFileArgs, ct);
					}
				})
				.RunInViewContext(ViewContext, "Загрузка файлов...");

				// Only the first file's PathToSave is used to name the folder in the success
				// message.
				if (fileList != null && fileList.Count > 0)
				{
					var file = fileList.First();
					await ChooseBox.ShowAsync($"Файлы успешно сохранены в каталоге '{new FileInfo(file.File.PathToSave).Directory.FullName}'", "Внимание",
						ChooseBoxButtons.OK, ChooseIcons.Success, cancellationToken);
				}
			}
			catch (Exception e)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке файла", e);
			}
		}

		public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
		{
			// Only this operation code is handled here; the file list must be stored under
			// "FILES_LIST" as a List<LoadFileEventArgs>, and every other code goes to the base
			// presenter.
			if (args.OperationCode == "DOWNLOAD_ALL_FILES")
			{
				List<LoadFileEventArgs> fileList = (List<LoadFileEventArgs>)args.Additional["FILES_LIST"];
				await LoadFilesAsync(fileList, token);
			}
			else
			{
				await base.BackgroundOperationAsync(args, token);
			}
		}
	}
}
