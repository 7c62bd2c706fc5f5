/*
 * Connects the update-manager view's events to model operations on server scripts, client versions
 * and client files. Most handlers follow one pattern: wrap the model call in
 * TaskBuilder.FromAsync(...).RunInViewContext with a progress caption, copy the result into a
 * local through the closure, then hand it to the view or show a ChooseBox. Exceptions are logged
 * and shown through ExceptionUtils.SaveAndShowError, so they do not reach whoever raised the
 * event. View_RemoveLockAsync is the exception: it uses no progress caption and no catch.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.AppUpdate;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;

public partial class SvodUpdateManagerPresenter :
    BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
{
    private readonly UiDataRunner<CheckSumsPresenter> m_checkSumsPresenterRunner;
    private readonly UiDataRunner<UniDictTreePresenter> m_uniDictTreePresenterRunner;
    private readonly UiDataRunner<ReportStructDictionaryPresenter> m_reportStructDictionaryPresenterRunner;

    public SvodUpdateManagerPresenter(SvodPresenterDeps<ISvodUpdateManagerView, SvodUpdateManagerModel> deps,
        UiDataRunner<CheckSumsPresenter> checkSumsPresenterRunner,
        UiDataRunner<UniDictTreePresenter> uniDictTreePresenterRunner,
        UiDataRunner<ReportStructDictionaryPresenter> reportStructDictionaryPresenterRunner) :
        base(deps)
    {
        m_checkSumsPresenterRunner = checkSumsPresenterRunner;
        m_uniDictTreePresenterRunner = uniDictTreePresenterRunner;
        m_reportStructDictionaryPresenterRunner = reportStructDictionaryPresenterRunner;
    }

    protected override void SubscribeToViewEvents()
    {
        // The base subscriptions are kept by calling the base first; the handlers below are added
        // on top of them.
        base.SubscribeToViewEvents();

        View.GetServerFilesAsync += View_GetServerFilesAsync;
        View.DeleteServerFilesRegionAsync += View_DeleteServerFilesRegionAsync;
        View.DownloadServerFileAsync += View_DownloadServerFileAsync;
        View.CheckScriptFilterAsync += View_CheckScriptAsync;
        View.MoveServerFilesAsync += View_MoveServerFilesAsync;
        View.AddServerFilesAsync += View_AddServerFilesAsync;

        View.RemoveLockAsync += View_RemoveLockAsync;

        View.LoadClientVersions += View_LoadClientVersions;
        View.GetClientFilesAsync += View_GetClientFilesAsync;
        View.DownloadClientFilesAsync += View_DownloadClientFilesAsync;
        View.CheckClientFilesAsync += View_CheckClientFilesAsync;
        View.AddClientFilesAsync += View_AddClientFilesAsync;
        View.AddClientFolderAsync += View_AddClientFolderAsync;

        View.SaveUpdChangesAsync += View_SaveUpdChangesAsync;
        View.FillChangesAsync += View_FillChangesAsync;

        View.ExportFormAsync += View_ExportFormAsync;
        View.ExportInsideKSAsync += View_ExportInsideKSAsync;
        View.ExportBetweenKSAsync += View_ExportBetweenKSAsync;
        View.ExportDictionaryAsync += View_ExportDictionaryAsync;
    }

    /// <summary>
    /// Only loads data into the model for the chosen row; nothing comes back to the view here.
    /// Failures are reported in the catch and swallowed.
    /// </summary>
    private async Task View_GetServerFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token)
    {
        try
        {
            await TaskBuilder.FromAsync(async _ => await Model.GetServerFilesAsync(args.Item1, token))
                 .RunInViewContext(ViewContext, "Загрузка списка скриптов...");
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки списка скриптов", ex);
        }
    }

    private async Task View_DeleteServerFilesRegionAsync(
        ISvodUpdateManagerView sender, ViewEventArgs<IEnumerable<DataRow>, DateTime> args, CancellationToken token)
    {
        try
        {
            // The closure writes the model's answer into this local because the handler reads it
            // after RunInViewContext completes. If the call throws, the catch runs and
            // FinishDeleteServerFilesRegion is skipped.
            var result = string.Empty;
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.DeleteServerFilesRegionAsync(args.Item1, args.Item2, token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Перемещение скриптов...");

            // Runs only after the awaited work has finished without an exception, so the view
            // always receives the model's string rather than the initial empty value.
            View.FinishDeleteServerFilesRegion(result);
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, $"Ошибка перемещения скриптов", ex);
        }
    }

    private async Task View_DownloadServerFileAsync(
        ISvodUpdateManagerView sender, ViewEventArgs<DataRow, string> args, CancellationToken token)
    {
        try
        {
            // A false result and an exception take separate paths: false shows a plain message
            // below, while an exception goes to SaveAndShowError with its details.
            bool result = false;
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.DownloadServerFileAsync(args.Item1, args.Item2, token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Скачивание скрипта...");

            if (!result)
            {
                await ChooseBox.ShowAsync("Ошибка скачивания");
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, $"Ошибка скачивания скрипта", ex);
        }
    }

    private async Task View_CheckScriptAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token)
    {
        try
        {
            (int, string) result = (0, null);
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.CheckUtInformixesAsync(token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Проверка скрипта...");

            if (result.Item1 != 0)
            {
                // The token is passed to ShowAsync as well, so a cancelled handler can also end
                // the wait on the box.
                await ChooseBox.ShowAsync(result.Item2, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error, token);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, $"Ошибка проверки скрипта", ex);
        }
    }

    private async Task View_MoveServerFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<IEnumerable<DataRow>, DateTime> args, CancellationToken token)
    {
        try
        {
            // The view switches to edit state only when GoToUpdate returns true. False leaves the
            // view unchanged with no message, and an exception is reported by the catch.
            bool result = false;
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.GoToUpdate(token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Перемещение скриптов...");

            if (result)
            {
                View.SetEditState(true);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка перемещения скриптов", ex);
        }
    }

    private async Task View_AddServerFilesAsync(
        ISvodUpdateManagerView sender, AddServerFileEventArgs args, CancellationToken token)
    {
        try
        {
            string result = string.Empty;
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    // The files, load date and types all come from the event arguments. The
                    // model's string result is passed to the view afterwards, even when it is
                    // empty.
                    result = await Model.AddServerFiles(args.Files, args.LoadDate, args.Types, true, token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Добавление скриптов...");

            // As in the delete handler, this is reached only when AddServerFiles finished without
            // throwing.
            View.FinishAddServerFiles(result);
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, $"Ошибка добавления скриптов", ex);
        }
    }

    private async Task View_RemoveLockAsync(ISvodUpdateManagerView sender, EventArgs args, CancellationToken token)
    {
        // Has no try/catch, so an exception from RemoveLockAsync propagates to the event raiser.
        // Task.Run with an async lambda returns the inner task, so the await waits for the model
        // call itself. If the token is already cancelled, Task.Run does not start the call.
        await Task.Run(() => Model.RemoveLockAsync(token), token);
    }

    /// <summary>
    /// Loads version data into the model under a progress caption; no result is returned to the
    /// view.
    /// </summary>
    private async Task View_LoadClientVersions(ISvodUpdateManagerView sender, EventArgs args, CancellationToken token)
    {
        try
        {
            await TaskBuilder
                .FromAsync(async _ => await Model.LoadClientVersionsAsync(token))
                .RunInViewContext(ViewContext, "Загрузка версий клиента...");
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки версий клиента", ex);
        }
    }

    /// <summary>
    /// Same pattern as the server-file list, but for the client files of the chosen row.
    /// </summary>
    private async Task View_GetClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token)
    {
        try
        {
            await TaskBuilder
                .FromAsync(async _ => await Model.GetClientFilesAsync(args.Item1, token))
                .RunInViewContext(ViewContext, "Загрузка списка файлов клиента...");
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка загрузки списка файлов клиента", ex);
        }
    }

    private async Task View_DownloadClientFilesAsync(
        ISvodUpdateManagerView sender, ViewEventArgs<DataRow, string> args, CancellationToken token)
    {
        try
        {
            // Both branches store an int status here. Only -1 and -2 trigger a message below, so
            // any other value is treated as success.
            int result = 0;

            // The second argument picks the operation. If it names an existing directory, the
            // whole client version is fetched into that folder. Otherwise it is passed to
            // GetClientFilesAsync. For example, an existing folder path goes to
            // GetClientFilesFolderAsync under the "version" caption.
            if (Directory.Exists(args.Item2))
            {
                await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.GetClientFilesFolderAsync(args.Item1, args.Item2, token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Скачивание версии клиента...");
            }
            else
            {
                await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.GetClientFilesAsync(args.Item1, args.Item2, token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Скачивание файла клиента...");
            }

            // -1 shows the not-found warning and returns. -2 shows the save-error warning. Both
            // use the non-async Show, unlike most other handlers.
            if (result == -1)
            {
                ChooseBox.Show("Файл не найден", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }
            if (result == -2)
            {
                ChooseBox.Show("Ошибка сохранения файла", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
            }
        }
        catch (Exception ex)
        {
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка сохранения файла", ex);
        }
    }

    private async Task View_CheckClientFilesAsync(ISvodUpdateManagerView sender, ViewEventArgs<DataRow> args, CancellationToken token)
    {
        try
        {
            // The model reports true when the check passes. The value stays false if the work does
            // not set it.
            bool result = false;
            await TaskBuilder
                .FromAsync(async _ =>
                {
                    result = await Model.CheckClientFilesAsync(token);
                    return result;
                })
                .RunInViewContext(ViewContext, "Проверка файлов клиента...");

            // True shows the no-errors note and returns early, so the integrity-error box below is
            // reached only for false.
            if (result)
            {
                await ChooseBox.ShowAsync("Ошибок нет", "Внимание");
                return;
            }

            ChooseBox.Show("Нарушена целостность файлов", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
        }
        catch (Exception ex)
        {
            // Exceptions from the check itself land here, which is distinct from the check finding
            // broken files.
            ExceptionUtils.SaveAndShowError(DataSource, "Ошибка проверки Файлов", ex);
        }
    }
}
