/*
 * Handles the update manager view's events: adding client files and folders, filling and saving
 * the changes table, and opening selection tabs for exporting forms, checksums and dictionaries.
 * Handlers that change the model run the model call through
 * TaskBuilder.FromAsync(...).RunInViewContext with a progress caption. Any exception they raise is
 * passed to ExceptionUtils.SaveAndShowError with a caption. The save handler walks the rows of
 * ChangesTable in ORDER sequence and notifies the view after each row, then finishes the model and
 * view. The export handlers call a presenter runner's SelectAsync in a multi-select tab, with a
 * WinSelectModifyingContext that carries a key string, this presenter and the event args.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
	public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
	{
		/// <summary>
		/// Добавление файлов клиента.
		/// </summary>
		private async Task View_AddClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<int, IEnumerable<string>> args,
			CancellationToken token)
		{
			try
			{
				await TaskBuilder
					.FromAsync(async delegate (CancellationToken ct)
					{
						// Item1 and the path list in Item2 are passed to the model unchanged,
						// together with the handler's own token.
						await Model.AddClientFilesAsync(args.Item1, args.Item2, token);
					})
					.RunInViewContext(ViewContext, "Добавление файлов клиента...");
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка добавления файлов клиента", ex);
			}
		}

		/// <summary>
		/// Добавление клиентского каталога
		/// </summary>
		private async Task View_AddClientFolderAsync(ISvodUpdateManagerView sender, ViewEventArgs<int, string> args, CancellationToken token)
		{
			try
			{
				await TaskBuilder
					.FromAsync(async delegate (CancellationToken ct)
					{
						// The model's return value replaces args.Item1, so code holding the same
						// args object reads the updated value once the handler completes.
						args.Item1 = await Model.AddClientFilesFromFolder(args.Item2, args.Item1, token);
					})
					.RunInViewContext(ViewContext, "Добавление каталога...");
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка добавления каталога", ex);
			}
		}
		/// <summary>
		/// Метод для сохранения изменений
		/// </summary>
		private async Task View_SaveUpdChangesAsync(ISvodUpdateManagerView sender, ViewEventArgs<int> args, CancellationToken token)
		{
			try
			{
				await TaskBuilder.FromAsync(async delegate (CancellationToken ct)
				{
					// DataTable.Select with filter and sort strings returns the rows with ORDER at
					// or above Item1, in ascending ORDER. For example, Item1 = 3 yields rows 3, 4,
					// 5 and so on.
					var upgradeFiles = Model.ChangesTable.Select(string.Format("ORDER >= {0}", args.Item1), "ORDER");
					foreach (var upgradeFile in upgradeFiles)
					{
						var result = await Model.SaveItemAsync(upgradeFile, token);
						// The view is told about each row before the result is checked, so a row
						// whose save failed is still reported.
						await View.AfterSaveItemsAsync(upgradeFile);
						// Only the delegate returns here, so later rows are skipped, but the
						// finishing calls below still run.
						if (!result)
							return;
					}
				})
					.RunInViewContext(ViewContext, "Сохранение...");

				// Runs after RunInViewContext has completed, outside the progress context, whether
				// or not every row was saved.
				await Model.AfterSaveItemsAsync(token);

				// Null tells the view that the whole batch is done, in contrast to the per-row
				// calls above.
				await View.AfterSaveItemsAsync(null);
			}
			catch (Exception ex)
			{
				// Catches failures from the row loop and from both finishing calls.
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения изменений", ex);
			}
		}
		/// <summary>
		/// Метод создания документа файла обновления
		/// </summary>
		private async Task View_FillChangesAsync(ISvodUpdateManagerView sender, EventArgs args, CancellationToken token)
		{
			try
			{
				await TaskBuilder.FromAsync(async delegate (CancellationToken ct)
				{
					// The model builds the changes itself; the view is not called here.
					await Model.FillChangesAsync(token);
				})
					.RunInViewContext(ViewContext, "Сохранение...");
			}
			catch (Exception ex)
			{
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения изменений", ex);
			}
		}
		/// <summary>
		/// Метод выгрузки формы 
		/// </summary>
        private async Task View_ExportFormAsync(ISvodUpdateManagerView sender, ExportFormEventArgs args, CancellationToken token)
        {
			var selectPage = new BaseDictionaryIdentifier("SELECT");

			// The "EXPORT_FORM" context carries this presenter and the export args into the
			// selection, and the "SELECT" identifier is passed as the outcome.
			await m_reportStructDictionaryPresenterRunner.SelectAsync(new WinSelectModifyingContext("EXPORT_FORM", this, args),
				DataSource,
				outcome: selectPage,
				frameType: FrameType.Tab,
				viewState: new SelectViewState(new SelectFindContext { MultiSelect = true })
			);
		}
		/// <summary>
		/// Метод выгрузки контрольных сумм внутри документа
		/// </summary>
        private async Task View_ExportInsideKSAsync(ISvodUpdateManagerView sender, ExportKSEventArgs args, CancellationToken token)
		{
			var selectPage = new BaseDictionaryIdentifier("SELECT");
			// The same selection call as the form export, but with the
			// "CHECK_SUMS_DOCUMENT_INSIDE" key and checksum args.
			await m_reportStructDictionaryPresenterRunner.SelectAsync(new WinSelectModifyingContext("CHECK_SUMS_DOCUMENT_INSIDE", this, args),
				DataSource,
				outcome: selectPage,
				frameType: FrameType.Tab,
				viewState: new SelectViewState(new SelectFindContext{MultiSelect = true})
					);
		}
		/// <summary>
		/// Метод выгрузки контрольных сумм
		/// </summary>
        private async Task View_ExportBetweenKSAsync(ISvodUpdateManagerView sender, ExportKSEventArgs args, CancellationToken token)
        {
			// The identifier uses the same key as the context and the positional key argument
			// below.
			CheckSumsIdentifier checkSumPage = new CheckSumsIdentifier("CHECK_SUMS_BETWEEN_DOCUMENT", "", null, null);

			await m_checkSumsPresenterRunner.SelectAsync(new WinSelectModifyingContext("CHECK_SUMS_BETWEEN_DOCUMENT", this, args),
				DataSource,
				"CHECK_SUMS_BETWEEN_DOCUMENT",
				checkSumPage,
				frameType: FrameType.Tab,
				viewState: new SelectViewState(new SelectFindContext { MultiSelect = true })
				);
		}
		/// <summary>
		/// Метод выгрузки справочников
		/// </summary>
        private async Task View_ExportDictionaryAsync(ISvodUpdateManagerView sender, ExportDictionaryEventArgs args, CancellationToken token)
        {
			// Unlike the other export handlers, no outcome identifier is passed, so the runner's
			// default applies.
			await m_uniDictTreePresenterRunner.SelectAsync(new WinSelectModifyingContext("UNIDICT_TREE", this, args),
				DataSource,
				frameType: FrameType.Tab,
				viewState: new SelectViewState(new SelectFindContext { MultiSelect = true })
				);
        }
	}
}
