/*
 * Imports Excel workbooks found in the folders listed in the automatic Excel import settings
 * dictionary. Each successfully imported file is moved to the folder named by the
 * PATH_FOR_EXCEL_IMPORTED_FILES option; without that option the run ends before anything is read.
 * The settings model is resolved, and built and stored in the model depot if it is not already
 * there. It supplies both the folder list and the per-file transform messages, and is removed from
 * the depot once every file has been handled. One log row per file accumulates in a single
 * DataSet, saved through dbo.RV_SAVE_EXCEL_IMPORT_LOG in one call at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Views;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures.Options;
using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("ImportExcelFiles", "Импорт Excel-файлов",
        "Импорт Excel-файлов с использованием справочника автоматического импорта из Excel",
        new[] { typeof(ScheduledTrigger) }, typeof(ServerJobSettings), true, null, false, false)]
    public class ImportExcelFilesTask : SvodSchedulerTask<ServerJobSettings>
    {
        private OptionsLoader optionsLoader;
        private IModelDepot modelDepot;

        public ImportExcelFilesTask(SvodSchedulerTaskDeps<ServerJobSettings> deps, OptionsLoader optionsLoader, IModelDepot modelDepot) : base(deps)
        {
            this.optionsLoader = optionsLoader;
            this.modelDepot = modelDepot;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            SvodOptions svodOptions = await optionsLoader.GetOptionsAsync(DataSource, "PATH_FOR_EXCEL_IMPORTED_FILES")
                .ConfigureAwait(false);

            var targetDir = svodOptions.GetString("PATH_FOR_EXCEL_IMPORTED_FILES", "");

            if (string.IsNullOrEmpty(targetDir))
            {
                Loggers.Main.Debug($"Не указано значение настройки \"{AmbientApplicationContext.Current.AppName}\\Электронный обмен\\Путь для сохранения импортированных Excel-файлов");

                return;
            }

            // Column names and types define the rows passed to dbo.RV_SAVE_EXCEL_IMPORT_LOG;
            // LINK_SAVED_FORM stays DBNull for files that produced no saved form.
            var logTable = new DataTable("tabExcelImportLog");
            logTable.Columns.Add("LINK_SAVED_FORM", typeof(int));
            logTable.Columns.Add("protocol", typeof(string));
            logTable.Columns.Add("filename", typeof(string));

            var saveDs = new DataSet();
            saveDs.Tables.Add(logTable);

            ExcelImportSettingsModel excelImportSettingsModel = await SvodStaticModelProvider.ResolveModelAsync<ExcelImportSettingsModel>(DataSource, "EXCEL_IMPORT_SETTINGS", null, cancellationToken:cancellationToken);

            // The model is built and put into the depot only when it is not already stored;
            // otherwise the resolved instance is used as is.
            if (!await ModelSeeker.IsModelStoredAsync<ExcelImportSettingsModel>(excelImportSettingsModel.DataSource, cancellationToken))
            {
                await excelImportSettingsModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);
                await modelDepot.PutAsync(excelImportSettingsModel.Key, excelImportSettingsModel, null, cancellationToken);
            }

            var files = new List<string>();
            foreach (DataRow row in excelImportSettingsModel.Data.Rows)
            {
                var dir = row["PATH"].ToString();
                // Folders that don't exist are skipped silently; GetFiles lists only the top level
                // of each folder, and the extension test ignores case, so Report.XLSX is picked
                // up.
                if (Directory.Exists(dir))
                {
                    files.AddRange(Directory.GetFiles(dir).Where(file => file.EndsWith(".xlt", StringComparison.CurrentCultureIgnoreCase) || file.EndsWith(".xls", StringComparison.CurrentCultureIgnoreCase) || file.EndsWith(".xlsx", StringComparison.CurrentCultureIgnoreCase)));
                }
            }
            
            // Distinct drops paths collected twice when a folder appears in more than one row; it
            // compares strings exactly, so two different spellings of one path both stay.
            files = files.Distinct().ToList();
            var tmpDir = Path.GetTempPath();

            foreach (var file in files)
            {
                // Exceptions from the import are not caught here, so a throwing file ends the run
                // before the depot removal and the log save.
                var res = await SavedFormImportModel.ImportExcelFilesAsync(DataSource, file, tmpDir, null, cancellationToken).ConfigureAwait(false);
                var logRow = logTable.NewRow();
                // Concatenates, with no separator, every transform message whose key equals this
                // file path; no match gives an empty string.
                var transformLog = excelImportSettingsModel.TransformLog.Where(kv => kv.Key.Equals(file)).Aggregate(string.Empty, (current, keyValuePair) => current + keyValuePair.Value);

                // Only a file that produced at least one saved form is moved; the row records the
                // first link even when there are several.
                if (res.SavedFormLinks != null && res.SavedFormLinks.Count > 0)
                {
                    Loggers.Main.Info($"Успешный импорт файла - {file}  LSF - {string.Join(", ", res.SavedFormLinks)}");
                    logRow["LINK_SAVED_FORM"] = res.SavedFormLinks[0];
                    
                    try
                    {
                        // A failed move, such as a name already present in the target folder, is
                        // appended to this file's protocol, and the loop goes on with the next
                        // file.
                        File.Move(file, Path.Combine(targetDir, Path.GetFileName(file) ?? throw new InvalidOperationException()));
                    }
                    catch (Exception ex) 
                    {
                        Loggers.Main.Debug(ex.Message);
                        res.Protocol.AppendLine($"Файл {file} не перемещен в {targetDir} по причине: {ex.Message}");
                    }
                }

                logRow["filename"] = file;
                // The row protocol is the transform messages, a newline, then the import protocol
                // including any move failure.
                logRow["protocol"] = $"{transformLog}\n{res.Protocol}";
                logTable.Rows.Add(logRow);
            }

            await modelDepot.RemoveAsync(excelImportSettingsModel.Key, cancellationToken);

            saveDs.AcceptChanges();

            var identifier = new SaveDataIdentifier2
            {
                EntityID = "SAVE_EXCEL_IMPORT_LOG",
                StoredProcedure = "dbo.RV_SAVE_EXCEL_IMPORT_LOG",
                SaveData = saveDs
            };

            await SaveDataModel2.SaveDataAsync(DataSource, identifier, cancellationToken).ConfigureAwait(false);
        }
    }
}
