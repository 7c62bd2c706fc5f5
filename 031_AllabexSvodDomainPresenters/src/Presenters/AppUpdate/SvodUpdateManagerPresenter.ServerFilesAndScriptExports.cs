/*
 * Passes server-file operations (download, delete, move, script check) straight to the model with
 * the caller's token, and runs two script exports. Each export picks rows from the context's data
 * table by the selected keys and builds an identifier with a filter, a file name and the
 * link-category directory. Inside the view's long-process runner, a lambda resolves the export
 * model, loads its data, exports files, and renames them with a time suffix when more than one
 * link is exported. The lambda fills a list that is read after the runner returns. That list's
 * files are compiled and run against the configured database and schema, then registered with the
 * local files manager where needed.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainMapping;
using Allabex.Core.DomainMapping.Entities;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.MultipleObject;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainPresenters.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Patterns;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Facades;
using Allabex.EOD.Core.Models;
using Allabex.EOD.Core.Models.Collections;
using Allabex.Migration;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SvodUpdateManager;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Update;
using Allabex.Svod.Svodapp.Contracts.AppUpdate.Models;
using Allabex.Svod.Svodapp.Contracts.AppUpdate.Services;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.AppUpdate;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Allabex.Svod.DomainModels.Fos.FosSigned;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Fos.SvodUpdateManager;
using Allabex.Svod.DomainModels.Fos.SvodUpdateManager;
using Allabex.Svod.DomainObjects.ModelIdentifiers;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate;

public partial class SvodUpdateManagerPresenter : BaseSvodPresenter<ISvodUpdateManagerView, SvodUpdateManagerModel>
{
    /// <summary>
    /// Awaits the model's fetch of the server files described by the row; exceptions and
    /// cancellation from the model reach the caller unchanged.
    /// </summary>
    public async Task DownloadServerFilesAsync(DataRow args, CancellationToken token)
    {
        await Model.GetServerFilesAsync(args, token);
    }

    /// <summary>
    /// Returns the model's string result as is; what the string holds is decided by the model.
    /// </summary>
    public async Task<string> DeleteServerFilesAsync(IEnumerable<System.Data.DataRow> serverFiles, DateTime compDateTime, CancellationToken token)
    {
        string result = await Model.DeleteServerFilesRegionAsync(serverFiles, compDateTime, token);
        return result;
    }
    
    /// <summary>
    /// The boolean comes straight from the model; this method adds no checks of its own.
    /// </summary>
    public async Task<bool> DownloadServerFileAsync(DataRow args, string id, CancellationToken token)
    {
        var result =  await Model.DownloadServerFileAsync(args, id, token);
        return result;
    }
    
    /// <summary>
    /// The integer and string pair is passed through untouched; its meaning is defined by the
    /// model.
    /// </summary>
    public async Task<(int, string)> CheckScriptAsync(DataRow args, CancellationToken token)
    {
        var result = await Model.CheckScriptAsync(args, token);
        return result;
    }

    /// <summary>
    /// Forwards the rows and the computer's date and time to the model, which performs the move.
    /// </summary>
    public async Task<bool> MoveServerFilesAsync(IEnumerable<System.Data.DataRow> args, DateTime computerDateTime, CancellationToken token)
    {
        return await Model.MoveServerFilesAsync(args, computerDateTime, token);
    }

    /// <summary>
    /// Экспортирует скрипт по контрольной сумме
    /// </summary>
    public async Task ExportCheckSumsAsync(
            BaseSelectModifyingContext<
                    CheckSumsExportIdentifier,
                    CheckSumsExportModel>
                    modifyingContext,
            DictionaryList selectedValues,
            CancellationToken cancellationToken)
    {
        // DataView.Table returns the underlying table, so any row filter on the default view does
        // not apply here. The result is the selected SI_ID values found in the table, repeated
        // once per matching row.
        var linksRecords = modifyingContext
                .ModelDataSource
                .DataTable.DefaultView.Table.AsEnumerable()
                .Where(iRow => selectedValues.Keys.Contains(iRow.Field<int>("SI_ID")))
                .Select(iRow => iRow.Field<int>("SI_ID"))
                .ToList();

        // The file name is the first selected value plus ".sql" only when exactly one key is
        // selected; zero or several keys give "ALL_SCRIPTS.sql".
        var exportIdentifier = new CheckSumsExportIdentifier
        {
            Filter = new CheckSumsExportModel.ScriptsFilter { CheckSumLinks = { { "@p_SI_ID", CheckSumsExportModel.LinksFilterOperand.Equals, linksRecords } } },
            FileName = selectedValues.Keys.Count == 1 ? selectedValues.Values[0] + ".sql" : "ALL_SCRIPTS.sql",
            DirectotyToSave = FMxxplus.PathNames.LinkCategoryDirectory
        };

        // The same rows as above, projected to SL_ID. This list, not linksRecords, goes to
        // Export2Async, and its count decides whether files are renamed.
        var exportLinks = modifyingContext.ModelDataSource.DataTable.AsEnumerable().Where(iRow => selectedValues.Keys.Contains(iRow.Field<int>("SI_ID"))).Select(iRow => iRow.Field<int>("SL_ID")).ToList();
        var exportedFiles = new List<string>();

        // Runs later inside View.ExecuteLongProcessAsync with the runner's progress and token; it
        // appends every resulting path to exportedFiles.
        var exportTask = async (IProgress<ProgressInfo> p, CancellationToken ct) =>
        {
            var scripts = await SvodStaticModelProvider.ResolveModelAsync<CheckSumsExportModel>(
                DataSource, exportIdentifier, ct);
            await scripts.GetDataAsync(p, ct);
            var fileNames = await scripts.Export2Async(exportLinks, p, ct);
            foreach (var fileName in fileNames)
            {
                // Separators are trimmed so Path.Combine does not treat the returned name as
                // rooted and drop the directory. "\X.sql" becomes "<dir>\X.sql".
                var correctedFileName = Path.Combine(exportIdentifier.DirectotyToSave, fileName.Trim('\\', '/'));
                // A single exported link keeps its file name; only two or more links trigger the
                // timestamped rename.
                if (exportLinks.Count > 1)
                {
                    var ct1 = DateTime.Now;
                    var tmp = correctedFileName;
                    // Cuts the last four characters, assuming a ".sql" extension, and appends
                    // hour, minute, second and milliseconds. At 14:05:00 and 37 ms, "X.sql" becomes
                    // "X_140500037.sql".
                    correctedFileName = $"{tmp.Substring(0, tmp.Length - 4)}_{ct1.Hour:00}{ct1.Minute:00}{ct1.Second:00}{ct1.Millisecond:000}.sql";
                    correctedFileName = Path.Combine(exportIdentifier.DirectotyToSave, correctedFileName);
                    // The file on disk is renamed to the suffixed path, and that new path is the
                    // one recorded below.
                    PathHelper.RenameFile(tmp, correctedFileName);
                }

                exportedFiles.Add(correctedFileName);
            }
        };

        // Looks up the caption by view and key, with the Russian text as the fallback.
        string title = CaptionManager.GetCaption(VIEW, "CHECKSUMS_EXPORTING", "Экспорт журнала сценариев");
        var progress = new ExecuteProgressInfo(title, exportTask);
        await View.ExecuteLongProcessAsync(progress);
        // Each recorded path is expanded to a full path before the scripts are compiled and run
        // with the database and schema from the shared settings.
        FMxxplus.CompileAndRunScripts(Array.ConvertAll(exportedFiles.ToArray(), s => PathHelper.GetFullPath(s)), SvodPropertiesHolder.Instance.Properties.RelationalDatabase, SvodPropertiesHolder.Instance.Properties.DatabaseSchema);        

        // Each recorded path is rebuilt as directory plus file name. The file is registered under
        // the selected category only when this differs from the recorded string.
        foreach (var exportedFile in exportedFiles)
        {
            var exportedFilePath = Path.Combine(exportIdentifier.DirectotyToSave, FilesInspectionHelper.GetFileName(exportedFile));
            if(exportedFile != exportedFilePath)
                Model.LocalFilesManager.AddOrUpdateFile(exportedFilePath, SelectedFileCategory.Value, null);
        }
    }

    /// <summary>
    /// Экспорт универсального справочника
    /// </summary>
    public async Task ExportUniDictAsync(
            BaseSelectModifyingContext<
                    UniDictExportIdentifier,
                    UniDictExportModel>
                    modifyingContext,
            DictionaryList selectedValues,
            CancellationToken cancellationToken)
    {
        // Rows are matched on udi_id but projected to sl_id. This single list feeds both the
        // filter and Export2Async, and its count controls renaming.
        var linksRecords = modifyingContext
                .ModelDataSource
                .DataTable
                .AsEnumerable()
                .Where(iRow => selectedValues.Keys.Contains(iRow.Field<int>("udi_id")))
                .Select(iRow => iRow.Field<int>("sl_id"))
                .ToList();

        // The filter uses "@p_SL_ID" with the link values; the file name follows the same one-key
        // rule as the checksum export.
        var exportIdentifier = new UniDictExportIdentifier
        {
            Filter = new UniDictExportModel.ScriptsFilter { Links = { { "@p_SL_ID", UniDictExportModel.LinksFilterOperand.Equals, linksRecords } } },
            FileName = selectedValues.Keys.Count == 1 ? selectedValues.Values[0] + ".sql" : "ALL_SCRIPTS.sql",
            DirectotyToSave = FMxxplus.PathNames.LinkCategoryDirectory
        };

        var exportedFiles = new List<string>();

        var exportTask = async (IProgress<ProgressInfo> p, CancellationToken ct) =>
        {
            var uniDict = await SvodStaticModelProvider.ResolveModelAsync<UniDictExportModel>(
                    DataSource, exportIdentifier, ct);
            await uniDict.GetDataAsync(p, ct);
            var fileNames = await uniDict.Export2Async(linksRecords, p, ct);
            foreach (var fileName in fileNames)
            {
                var correctedFileName = Path.Combine(exportIdentifier.DirectotyToSave, fileName.Trim('\\', '/'));
                // Renaming again depends on the number of links. With one link, "X.sql" stays as
                // is.
                if (linksRecords.Count > 1)
                {
                    var ct1 = DateTime.Now;
                    var tmp = correctedFileName;
                    // Same suffix as the checksum export. tmp already holds the directory, so the
                    // new path stays in it: at 09:03:07 and 5 ms, "<dir>\X.sql" becomes
                    // "<dir>\X_090307005.sql".
                    correctedFileName = string.Format("{0}_{1:00}{2:00}{3:00}{4:000}.sql", tmp.Substring(0, tmp.Length - 4), ct1.Hour, ct1.Minute, ct1.Second, ct1.Millisecond);
                    PathHelper.RenameFile(tmp, correctedFileName);
                }

                exportedFiles.Add(correctedFileName);
            }
        };

        // Caption key "History_Exporting" with the same fallback text as the checksum export.
        string title = CaptionManager.GetCaption(VIEW, "History_Exporting", "Экспорт журнала сценариев");
        var progress = new ExecuteProgressInfo(title, exportTask);
        await View.ExecuteLongProcessAsync(progress);
        // Files are compiled and run only after the long process has been awaited, so only paths
        // added by then are included.
        FMxxplus.CompileAndRunScripts(Array.ConvertAll(exportedFiles.ToArray(), s => PathHelper.GetFullPath(s)), SvodPropertiesHolder.Instance.Properties.RelationalDatabase, SvodPropertiesHolder.Instance.Properties.DatabaseSchema);        

        // Same registration rule as in the checksum export: only paths whose rebuilt form differs
        // from the recorded string are added or updated.
        foreach (var exportedFile in exportedFiles)
        {
            var exportedFilePath = Path.Combine(exportIdentifier.DirectotyToSave, FilesInspectionHelper.GetFileName(exportedFile));
            if(exportedFile != exportedFilePath)
                Model.LocalFilesManager.AddOrUpdateFile(exportedFilePath, SelectedFileCategory.Value, null);
        }
    }
}
