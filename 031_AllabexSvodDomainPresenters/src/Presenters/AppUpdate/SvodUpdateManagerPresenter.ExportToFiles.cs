/*
 * Exports database structure as SQL script files through export models taken from the data source.
 * When more than one table id is selected, it appends a time-of-day suffix to each produced file
 * and renames it on disk. The event handler builds a checksum export identifier and runs the loop
 * on the thread pool. Each loop resolves its model, awaits GetDataAsync, then has the model write
 * files and return their names, which are resolved against the identifier's save directory. The
 * loops differ in identifier and model type and in whether ExportAsync or Export2Async is called.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.AppUpdate;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.CommonModels;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Mks;
using Allabex.Svod.Utils.Tabulation;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Utilities;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;

public partial class SvodUpdateManagerPresenter(SvodPresenterDeps<ISvodUpdateManagerView, SvodUpdateManagerModel> dependencies)
    : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>(dependencies)
{
    /********************************************************** новая версия ********************************************************/
    
    public async Task OnExportTabularStructureCheckSums(ViewEventArgs<List<int>, bool> args, CancellationToken token)
    {
        // The identifier pairs the user's basis id with the view token and supplies
        // DirectotyToSave, the folder that every returned file name is combined with.
        var exportIdentifier = new CheckSumsExportIdentifier(Settings.UserBasisId, View.UserToken);

        // Progress<T> captures the synchronization context of the thread that creates it, so
        // creating it here, before Task.Run, posts the worker's reports back to the caller's
        // context.
        var progress = new Progress<ProgressInfo>();
        // args.Item1 holds the selected table ids, and the same token is passed through to both
        // the model resolution and the export calls.
        await Task.Run(() => ExportToFilesLoopAsync(progress, exportIdentifier, args.Item1,
        [
            CheckSumsParamsConstants.SVOD_APP_UPDATE, CheckSumsParamsConstants.SVOD, CheckSumsParamsConstants.EOD,
            CheckSumsParamsConstants.SPR
        ], token));
    }

    /// <summary>
    /// Выгружает стурктуру БД в SQL скрипты по файлам (таблица на файл, функция на файл...)
    /// </summary>
    /// <param name="exportLinks">Id таблиц из ТС</param>
    private async Task ExportToFilesLoopAsync(IProgress<ProgressInfo> p,
        CheckSumsExportIdentifier exportIdentifier, List<int> exportLinks, List<CheckSumsParamsConstants> paramsList,
        CancellationToken ct)
    {
        var exportedFiles = new List<string>();

        var exportModel = await DataSource
            .ResolveModelAsync<CheckSumsExportModel>(exportIdentifier, ct);
        
        // Loading is awaited to completion before Export2Async starts, so no file is written while
        // data is still being fetched.
        await exportModel.GetDataAsync(p, ct);
        var filesNames = await exportModel.Export2Async(exportLinks, p, ct);
        
        foreach (var name in filesNames)
        {
            // The trim keeps Path.Combine from treating the name as rooted; a name such as
            // "\T1.sql" would otherwise replace the directory instead of giving "<dir>\T1.sql".
            var scriptFileName = Path.Combine(exportIdentifier.DirectotyToSave, name.Trim('\\', '/'));

            // With zero or one table id, the file keeps the name the model gave it. DateTime.Now
            // is read once per file, so files from one run can carry different suffixes.
            if (exportLinks.Count > 1)
            {
                var date = DateTime.Now;
                var fileName = scriptFileName;
                // This slice drops the last four characters, so every name from the model must end
                // in ".sql"; a name shorter than four characters throws. For example,
                // "C:\out\T1.sql" at 14:05:07.042 becomes "C:\out\T1_140507042.sql" (hour 14, minute
                // 05, second 07, millisecond 042).
                scriptFileName = $"{fileName[..(fileName.Length -".sql".Length)]}_" +
                                 $"{date.Hour:00}{date.Minute:00}{date.Second:00}{date.Millisecond:000}.sql";
                
                // When DirectotyToSave is absolute, the name built above is already rooted, and
                // Path.Combine returns it unchanged.
                scriptFileName = Path.Combine(exportIdentifier.DirectotyToSave, scriptFileName);
                
                // The export call wrote the file under its original name, so it is moved to the
                // suffixed name. The list then records the final path in either case.
                PathHelper.RenameFile(fileName, scriptFileName);
            }

            exportedFiles.Add(scriptFileName);
        }
    }
    
    /********************************************************** старая версия ********************************************************/
    
    /// <summary>
    /// Выгружает структуру БД в текстовые файлы.
    /// </summary>
    /// <param name="exportLinks">Id таблиц из ТС</param>
    /// <param name="maxFileSize">Максимальный размер файла, в байтах</param>
    private async Task ExportToFilesLoopOldAsync(IProgress<ProgressInfo> p,
        CheckSumsExportIdentifier exportIdentifier, List<int> exportLinks, int maxFileSize, CancellationToken ct)
    {
        var exportedFiles = new List<string>();

        var exportModel = await DataSource
            .ResolveModelAsync<CheckSumsExportModel>(exportIdentifier, ct);
        
        await exportModel.GetDataAsync(p, ct);
        // This variant writes through ExportAsync instead of Export2Async. Its renaming matches
        // the loop above, except that the suffixed name is not combined with the save directory a
        // second time.
        var filesNames = await exportModel.ExportAsync(exportLinks, p, ct);
        
        foreach (var name in filesNames)
        {
            var scriptFileName = Path.Combine(exportIdentifier.DirectotyToSave, name.Trim('\\', '/'));

            if (exportLinks.Count > 1)
            {
                var date = DateTime.Now;
                var fileName = scriptFileName;
                scriptFileName = $"{fileName[..(fileName.Length - ".sql".Length)]}_" +
                                 $"{date.Hour:00}{date.Minute:00}{date.Second:00}{date.Millisecond:000}.sql";
                
                PathHelper.RenameFile(fileName, scriptFileName);
            }

            exportedFiles.Add(scriptFileName);
        }
    }
    
    /// <summary>
    /// This is the report-form counterpart: it resolves a ReportFormExportModel and writes through
    /// Export2Async, then applies the same suffix renaming to names that end in ".sql".
    /// </summary>
    private async Task ExportToFilesLoopOldAsync(IProgress<ProgressInfo> p,
        ReportFormExportIdentifier exportIdentifier, List<int> exportLinks, CancellationToken ct)
    {
        var exportedFiles = new List<string>();

        var exportModel = await DataSource
            .ResolveModelAsync<ReportFormExportModel>(exportIdentifier, ct);
        
        await exportModel.GetDataAsync(p, ct);
        var filesNames = await exportModel.Export2Async(exportLinks, p, ct);
        
        foreach (var name in filesNames)
        {
            var scriptFileName = Path.Combine(exportIdentifier.DirectotyToSave, name.Trim('\\', '/'));

            if (exportLinks.Count > 1)
            {
                var date = DateTime.Now;
                var fileName = scriptFileName;
                scriptFileName = $"{fileName[..(fileName.Length - ".sql".Length)]}_" +
                                 $"{date.Hour:00}{date.Minute:00}{date.Second:00}{date.Millisecond:000}.sql";
                
                PathHelper.RenameFile(fileName, scriptFileName);
            }

            exportedFiles.Add(scriptFileName);
        }
    }

    /// <summary>
    /// This report-form overload also takes maxFileSize. It writes through ExportAsync and renames
    /// files in the same way as the overload above.
    /// </summary>
    private async Task ExportToFilesLoopOldAsync(IProgress<ProgressInfo> p,
        ReportFormExportIdentifier exportIdentifier, List<int> exportLinks, int maxFileSize, CancellationToken ct)
    {
        var exportedFiles = new List<string>();

        var exportModel = await DataSource
            .ResolveModelAsync<ReportFormExportModel>(exportIdentifier, ct);

        await exportModel.GetDataAsync(p, ct);
        // The returned names are trimmed and combined with the save directory below, so they are
        // treated as paths relative to that folder.
        var filesNames = await exportModel.ExportAsync(exportLinks, p, ct);

        foreach (var name in filesNames)
        {
            var scriptFileName = Path.Combine(exportIdentifier.DirectotyToSave, name.Trim('\\', '/'));

            if (exportLinks.Count > 1)
            {
                var date = DateTime.Now;
                var fileName = scriptFileName;
                scriptFileName = $"{fileName[..(fileName.Length - ".sql".Length)]}_" +
                                 $"{date.Hour:00}{date.Minute:00}{date.Second:00}{date.Millisecond:000}.sql";

                PathHelper.RenameFile(fileName, scriptFileName);
            }

            exportedFiles.Add(scriptFileName);
        }
    }
}
