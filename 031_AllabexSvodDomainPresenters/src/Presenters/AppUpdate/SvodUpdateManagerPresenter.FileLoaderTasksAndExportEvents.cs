/*
 * Partial part of the update manager presenter holding the download, version-check, save and
 * export handlers. The download, version-check and save handlers wrap a file loader presenter call
 * in a TaskBuilder task that runs in the view context under a busy caption. Any exception they
 * raise goes to ExceptionUtils.SaveAndShowError with DataSource. The export handlers open a
 * multi-select selection frame through a presenter runner, passing the event args inside a
 * WinSelectModifyingContext tagged with a string key.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;

/// <summary>
/// Представление базового презентера для монитора обновлений.
/// </summary>
public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<Allabex.Svod.Views.UI.AppUpdate.ISvodUpdateManagerView,
	Allabex.Svod.DomainModels.AppUpdate.SvodUpdateManagerModel>
{
	/// <inheritdoc/>
	public async Task TaskCreateNewCheckSumsRecord(Allabex.Core.Views.Events.ViewEventArgs<System.Data.DataRow, string> args, 
		System.Threading.CancellationToken token)
	{
		try
		{
			// Declared outside the lambda so the closure can write the download outcome and the
			// code after the await can read it; it stays false unless the call returns true.
			var result = false;
			// The file name comes from the row's "Name" column, and "check_sums.cs" is passed as
			// the third argument; the lambda is async but awaits nothing, so the download call
			// runs synchronously inside the task.
			await Allabex.Core.Views.Multithreading.TaskBuilder.FromAsync(async (CancellationToken) =>
				result = m_fileLoaderPresenter
					.DownLoadFileFromWebService(DataSource, args.Data["Name"].ToString(), "check_sums.cs"))
				.RunInViewContext(ViewContext, "Скачивание скрипта...");

			// Only a false return reaches this message; an exception skips it and lands in the
			// catch below.
			if (!result)
				await Allabex.Core.Utils.ChooseBox.ShowAsync("Ошибка скачивания");
		}
		catch (Exception e)
		{
			Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка скачивания скрипта", e);
		}
	}
	
	/// <summary>
	/// Экспорт данных о проверке на подписи.
	/// </summary>
	/// <param name="args">Аргументы события.</param>
	public async Task OnExportCheckSumsDataEvent(Allabex.Svod.Views.UI.AppUpdate.ExportKSEventArgs args)
	{
		// The same key is used for this identifier, the context tag and the runner's model key,
		// with an empty second identifier argument.
		Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums.CheckSumsIdentifier modelInfo = new("CHECK_SUMS_BETWEEN_DOCUMENT", "");
			
		// Unlike the download and save handlers, there is no try here, so a failure in SelectAsync
		// propagates to the caller.
		await m_checkSumsPresenterRunner.SelectAsync(new Allabex.Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("CHECK_SUMS_BETWEEN_DOCUMENT", this, args),
			DataSource, "CHECK_SUMS_BETWEEN_DOCUMENT", modelInfo, Allabex.Core.Views.Abstract.Frame.FrameType.Select,
			selectViewState: new Allabex.Core.Views.ViewStates.SelectViewState(new()
			{
				MultiSelect = true
			}));
	}
	
	/// <summary>
	/// Экспорт данных об участниках структуры отчетов в классификаторе.
	/// </summary>
	/// <param name="args">Аргументы события.</param>
	public async Task OnExportDictionaryDataEvent(Allabex.Svod.Views.UI.AppUpdate.ExportDictionaryEventArgs args)
    {
	    // No model identifier is passed here, unlike the other export handlers, so the runner's
	    // default for that parameter applies.
	    await m_uniDictTreePresenterRunner.SelectAsync(new Allabex.Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("UNIDICT_TREE", this, args),
		    DataSource, frameType: Allabex.Core.Views.Abstract.Frame.FrameType.Select,
		    selectViewState: new Allabex.Core.Views.ViewStates.SelectViewState(new()
		    {
			    MultiSelect = true
		    }));
    }
		
	/// <summary>
	/// Экспорт структуры отчета
	/// </summary>
	/// <param name="args">Аргументы события.</param>
	public async Task OnExportFormDataEvent(Allabex.Svod.Views.UI.AppUpdate.ExportFormEventArgs args)
	{
		Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier modelInfo = new("SELECT");
		
		// Uses the same runner and "SELECT" identifier as the check-sums document export; only the
		// context key "EXPORT_FORM" tells the two selections apart.
		await m_reportStructDictionaryPresenterRunner.SelectAsync(new Allabex.Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("EXPORT_FORM", this, args),
			DataSource, modelSelectIdentifier: modelInfo, frameType: Allabex.Core.Views.Abstract.Frame.FrameType.Select,
			selectViewState: new Allabex.Core.Views.ViewStates.SelectViewState(new()
			{
				MultiSelect = true
			}));
	}
	
	
	/// <summary>
	/// Экспорт данных файла конкретного проверки на подписи.
	/// </summary>
	/// <param name="args">Аргументы события.</param>
	public async Task OnExportCheckSumsDocumentDataEvent(Allabex.Svod.Views.UI.AppUpdate.ExportKSEventArgs args)
	{
		Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions.BaseDictionaryIdentifier modelInfo = new("SELECT");
		
		// The context key "CHECK_SUMS_DOCUMENT_INSIDE" is what separates this selection from the
		// form export.
		await m_reportStructDictionaryPresenterRunner.SelectAsync(new Allabex.Core.DomainControllers.Abstract.Select.WinSelectModifyingContext("CHECK_SUMS_DOCUMENT_INSIDE", this, args),
			DataSource, modelSelectIdentifier: modelInfo, frameType: Allabex.Core.Views.Abstract.Frame.FrameType.Select,
			selectViewState: new Allabex.Core.Views.ViewStates.SelectViewState(new()
			{
				MultiSelect = true
			}));
	}
	
	/// <inheritdoc/>
	public async Task TaskCheckNewVersion(Allabex.Core.Views.Events.ViewEventArgs<System.Data.DataRow> args, 
		System.Threading.CancellationToken token)
	{
		try
		{
			// CheckPocket is awaited inside the lambda, so the busy caption stays until the client
			// file list has loaded.
			await Allabex.Core.Views.Multithreading.TaskBuilder.FromAsync(async (CancellationToken) =>
					await m_fileLoaderPresenter.CheckPocket(DataSource))
				.RunInViewContext(ViewContext, "Загрузка списка файлов клиента...");
		}
		catch (Exception e)
		{
			Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки списка файлов клиента", e);
		}
	}
    	
	/// <inheritdoc/>
	public async Task TaskCheckSave(CancellationToken token)
	{
		try
		{
			// SetChanges is not awaited; its return value becomes the lambda's result.
			await Allabex.Core.Views.Multithreading.TaskBuilder.FromAsync(async (CancellationToken)
					=> m_fileLoaderPresenter.SetChanges(DataSource))
				.RunInViewContext(ViewContext, "Сохранение...");
		}
		catch (Exception e)
		{
			Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения изменений", e);
		}
	}
}
