/*
 * Runs as a hidden server job over the main data source and every external source returned as
 * withEducation. For each source, the configured command lists reports together with their stored
 * file paths, and each stored file is downloaded. A file exactly 57 bytes long is counted as a
 * problem report, and its saved form is exported again as SbisXml for signing. The export is
 * renamed and uploaded under a user name taken from the old path. Its new path is then written to
 * r_eds_sign, and the old stored file is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.WebStorage;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Adapters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler(
        "Svod.ReloadFile86N",
        "86Н",
        "86Н",
        new[] { typeof(ScheduledTrigger) },
        typeof(ServerJobSettings),
        true, Visible = false)]
    public class ReloadFile86N : SvodSchedulerTask<ServerJobSettings>
    {
        private LoadDataProxy m_loadDataProxy;
        private SvodImagesLoaderInitializer m_imagesLoaderInitializer;

        public ReloadFile86N(SvodSchedulerTaskDeps<ServerJobSettings> deps
            , LoadDataProxy loadDataProxy
            , SvodImagesLoaderInitializer imagesLoaderInitializer) : base(deps)
        {
            m_loadDataProxy = loadDataProxy;
            m_imagesLoaderInitializer = imagesLoaderInitializer;
        }

        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Sources are keyed by Id, so an external source whose Id repeats the main one, or
            // another external one, makes Add throw.
            var sources = new Dictionary<int, DataSource>() { { DataSource.Id, DataSource } };
            var (withEducation, _) = await SvodDataSourcesMap.GetExternalSourcesAsync(DataSource, cancellationToken).ConfigureAwait(false);
            foreach (var item in withEducation)
            {
                sources.Add(item.Id, item);
            }
            int problemReports = 0;
            foreach (var source in sources)
            {
                // A loader is resolved anew for each source.
                var fileLoader = await m_imagesLoaderInitializer.ResolveFileLoaderAsync(cancellationToken).ConfigureAwait(false);
                // The loader is used as FileLoaderService for download, credentials and delete, so
                // this job depends on the resolved loader being that type.
                var fileLoaderWeb = fileLoader as FileLoaderService;
                // The same TaskSettings.Command text is given for both query dialects. Each row it
                // returns must have link_saved_form and 86n_file_path columns.
                var dataSet = await m_loadDataProxy.ExecuteQueryAsync(source.Value, TaskSettings.Command!, TaskSettings.Command!, cancellationToken).ConfigureAwait(false);
                var reports = DataSetUtils.GetTable(dataSet);
        
                if (DataSetUtils.HasRows(reports))
                {
                    for (var i = 0; i < reports.Rows.Count; i++)
                    {
                        var report = reports.Rows[i];
                        var linkSavedForm = DataSetUtils.GetValue<int>(report, "link_saved_form");
                        var path = DataSetUtils.GetString(report, "86n_file_path");
                        var (file, restored, exists) = await fileLoaderWeb.DownloadAsync(path, null, null, false, cancellationToken).ConfigureAwait(false);

                        if (!string.IsNullOrEmpty(file) && File.Exists(file))
                        {
                            var fileInfo = new FileInfo(file);
                            // Only a length of exactly 57 bytes leads to re-export. Downloads of
                            // any other size are just deleted further down.
                            if (fileInfo.Length == 57)
                            {
                                problemReports++;
                                var savedForm = new SavedFormOpenInfo() { SavedFormLink = linkSavedForm, DataSource = source.Value };
                                // The current user supplies the export folder. When ExportTempPath
                                // is null, the system temp folder is used.
                                var currentUser = await SvodUserAccessor.GetCurrentUserAsync(cancellationToken).ConfigureAwait(false);

                                var exportContext = new SavedFormExportModel.SavedFormsExportContext
                                {
                                    SavedForms = new List<SavedFormOpenInfo>(1) { savedForm },
                                    Path = currentUser.ExportTempPath ?? Path.GetTempPath(),
                                    RelativePath = currentUser.ExportOutputRelativePath,
                                    ExportFormat = Allabex.Svod.Utils.Constants.SavedFormExportFormatType.SbisXml,
                                    ForEDS = true
                                };

                                var outcomeIdentifier = new SavedFormsDictionaryIdentifier()
                                {
                                    Guid = Guid.NewGuid(),
                                    SavedForms = exportContext.SavedForms
                                };

                                // The model is resolved for this source with an identifier that
                                // holds the same one-form list as the export context. It must be
                                // built before ExportReportAsync is called.
                                var savedFormExportModel = await SvodStaticModelProvider.ResolveModelAsync<SavedFormExportModel>(source.Value, outcomeIdentifier, cancellationToken).ConfigureAwait(false);
                                await savedFormExportModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);

                                var exportResult = await savedFormExportModel.ExportReportAsync(exportContext, cancellationToken).ConfigureAwait(false);
                                if (exportResult != null && !string.IsNullOrEmpty(exportResult.ExportedFile))
                                {
                                    var notUniqueFILE = file.Split('_');
                                    // The count starts at 1 and grows by one for each name segment
                                    // that parses as a GUID.
                                    int countUnique = 1;
                                    foreach (string split in notUniqueFILE)
                                    {
                                        if(Guid.TryParse(split, out _))
                                        {
                                            countUnique++;
                                        }
                                    }
                                    // This joins the segments from index countUnique onward. For
                                    // example, "x_<guid>_a_b.txt" splits into 4 segments with
                                    // countUnique = 2, giving "a_b.txt".
                                    file = string.Join("_", notUniqueFILE, countUnique, notUniqueFILE.Length - countUnique);
                                    // Every case-insensitive match, where the pattern's '.'
                                    // matches any character, becomes ".xml". For example,
                                    // "a_b.TXT" becomes "a_b.xml".
                                    file = Regex.Replace(file, ".txt", ".xml", RegexOptions.IgnoreCase);
                                    PathHelper.RenameFile(exportResult.ExportedFile, file);

                                    var userData = path.Split('\\');
                                    fileLoaderWeb.Credentials.UserName = String.Join("\\", userData, 1, 3);
                                    
                                    var newFilePath = await fileLoaderWeb.UploadAsync(file, cancellationToken).ConfigureAwait(false);

                                    // The database row is updated only when the upload returns a
                                    // path. Single quotes are doubled so the path stays inside the
                                    // SQL string literal.
                                    if (!string.IsNullOrEmpty(newFilePath))
                                    {
                                        var escapedFilePath = newFilePath.Replace("'", "''");
                                        // Both dialect forms update the row for this
                                        // link_saved_form. The column name is quoted in each form
                                        // because it starts with a digit.
                                        await m_loadDataProxy.
                                            ExecuteQueryAsync(source.Value,
                                                USql: $"update dbo.r_eds_sign set [86n_file_path] = '{escapedFilePath}' where link_saved_form = {linkSavedForm}",
                                                Tsql: $"update dbo.r_eds_sign set \"86n_file_path\" = '{escapedFilePath}' where link_saved_form = {linkSavedForm}",
                                                cancellationToken).ConfigureAwait(false);

                                        // The old stored file is removed only after its
                                        // replacement path has been saved.
                                        await fileLoaderWeb.DeleteFileAsync(path, cancellationToken).ConfigureAwait(false);
                                    }
                                }
                            }
                            // This deletes whatever local path file holds at this point: the
                            // downloaded copy, or the renamed export when an export was made.
                            PathHelper.DeleteFile(file);
                        }
                    }
                }
            }
        }
    }
}
