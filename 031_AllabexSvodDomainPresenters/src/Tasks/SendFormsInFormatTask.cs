/*
 * Runs as a scheduled job that exports saved forms from the main data source and its external
 * sources, groups the exported files, and emails one archive per group. The main source's settings
 * dataset supplies the mail subject and body, the recipients and an optional organisation list
 * that is saved as an xlsx file. Every data source is processed concurrently, and all of them
 * write into one shared dictionary keyed by form code and export format. Within a group, the files
 * are renamed by organisation code and zipped per organisation. The mailing loop starts only after
 * every source has finished, and it sends each group's combined archive, deletes the group's
 * temporary folder and writes a log entry.
 */
using Allabex.Archiver.Contracts;
using Allabex.Archiver.Contracts.EntryName;
using Allabex.Archiver.Engines.SharpZipLib;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using static Allabex.Svod.DomainModels.EOD.SavedForm.SavedFormExportModel;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;
using System.Collections.Concurrent;
using System.Data;
using Allabex.Svod.DomainModels.EOD.SavedForm;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Registered for scheduled triggers, with SendProtocolSettings supplying the optional OnDate
    /// and Emails overrides.
    /// </summary>
    [TaskSchedulerAttribute("Svod.SendFormInFormat",
        "Экспорт и передача на почту форм в указанном формате",
        "Экспорт и передача на почту форм в указанном формате",
        new[] { typeof(ScheduledTrigger) },
        typeof(SendProtocolSettings))]
    public class SendFormsInFormatTask : SvodSchedulerTask<SendProtocolSettings>
    {
        /// <summary>
        /// Глобальный прокси для загрузки данных из базы
        /// </summary>
        private LoadDataProxy loadDataProxy;
        /// <summary>
        /// Модель для отправки почты
        /// </summary>
        private Mailer mailer;
        /// <summary>
        /// Архиватор
        /// </summary>
        private SharpZipLibArchiver archiever;

        /// <summary>
        /// Конструктор задачи
        /// </summary>
        /// <param name="deps"></param>
        /// <param name="loadDataProxy"></param>
        /// <param name="mailer"></param>
        /// <param name="archiver"></param>
        public SendFormsInFormatTask(
            SvodSchedulerTaskDeps<SendProtocolSettings> deps,
            LoadDataProxy loadDataProxy,
            Mailer mailer,
            SharpZipLibArchiver archiver) : base(deps)
        {
            this.loadDataProxy = loadDataProxy;
            this.mailer = mailer;
            this.archiever = archiver;
        }

        // Any step that finds no settings table, no settings row or no recipients ends the run
        // without sending or logging anything.
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // The dd-MM-yyyy text names both the temporary parent folder and each group's final
            // archive, so it must stay a valid file name; without OnDate the current local date is
            // used.
            string onDate = TaskSettings.OnDate.HasValue ? TaskSettings.OnDate.Value.ToString("dd-MM-yyyy") : DateTime.Now.ToString("dd-MM-yyyy");

            // The main source comes first and the external sources are appended after it, and
            // every entry is exported in the parallel pass below.
            List<DataSource> dataSources = new List<DataSource>() { DataSource };
            var (externalEODs, _) = await SvodDataSourcesMap.GetExternalSourcesAsync(DataSource, cancellationToken).ConfigureAwait(false);
            foreach (var source in externalEODs)
            {
                dataSources.Add(source);
            } 

            // получаем настройки
            var dataSet = await this.loadDataProxy.GetDataForExportFormAsync(DataSource, 0, TaskSettings.OnDate, cancellationToken).ConfigureAwait(false);
            // проверяем открытие
            if (!DataSetUtils.HasTables(dataSet))
                return;
            // The first table holds the mail template, and only its first row is read for SUBJECT
            // and BODY.
            var settings = DataSetUtils.GetTable(dataSet);
            // проверяем настройки
            if (!DataSetUtils.HasRows(settings))
                return;

            string subject = DataSetUtils.GetString(settings.Rows[0], "SUBJECT");
            string body = DataSetUtils.GetString(settings.Rows[0], "BODY");

            // получаем получателей письма
            string emails;
            var contacts = DataSetUtils.GetTable(dataSet, 1);
            // A non-empty Emails setting takes priority over the contact table; otherwise the
            // contact table's non-empty EMAIL values are joined with commas. For example, rows
            // a@x, null and b@x give "a@x,b@x".
            if ((DataSetUtils.HasRows(contacts) == false) && (string.IsNullOrEmpty(TaskSettings.Emails)))
                return;
            else if (!string.IsNullOrEmpty(TaskSettings.Emails))
                emails = TaskSettings.Emails;
            else
                emails = string.Join(",", contacts.Rows.Cast<DataRow>().Where(row => !Utilities.Utils.IsDBNullOrEmpty(row["EMAIL"])).Select(row => row["EMAIL"]).ToArray());
            // This catches contact rows that exist but whose EMAIL values are all null or empty.
            if (string.IsNullOrEmpty(emails))
                return;

            // готовим справочник организаций
            string fileDictionary = string.Empty;
            // Table 2 is written as the sheet body, and table 3, sorted by ORDER, gives a
            // CODE-to-NAME map for the xlsx call. The resulting path is later seeded into every
            // group's file list.
            var dictionary = DataSetUtils.GetTable(dataSet, 2);
            if (DataSetUtils.HasRows(dictionary))
            {
                // сохраняем xlsx-файл
                fileDictionary = await ExcelUtils.CreateXlsxFileAsync(DataSetUtils.GetTable(dataSet, 3).Rows.Cast<DataRow>().OrderBy(row => row["ORDER"]).ToDictionary(row => DataSetUtils.GetString(row, "CODE"), row => DataSetUtils.GetString(row, "NAME")), dictionary.Copy(), false, "справочник_организаций", false, cancellationToken).ConfigureAwait(false);
            }

            // This dictionary is shared by all concurrent source passes, so a form code and format
            // found in several sources ends up in one folder and one mail. Each bag starts with
            // the organisation xlsx when one was created.
            var groups = new ConcurrentDictionary<(string FormCode, SavedFormExportFormatType ExportFormat), (string Folder, ConcurrentBag<string> Files)>();

            // Each source is loaded with mode 1 (the settings above used 0) and exported
            // independently. WhenAll must finish before the mailing loop, because that loop reads
            // the bags these passes fill.
            await Task.WhenAll(dataSources.Select(async dataSource =>
            {
                var dataSetSF = await this.loadDataProxy.GetDataForExportFormAsync(dataSource, 1, TaskSettings.OnDate, cancellationToken).ConfigureAwait(false);
                if (!DataSetUtils.HasTables(dataSetSF))
                    return;
                var savedForms = DataSetUtils.GetTable(dataSetSF);
                if (!DataSetUtils.HasRows(savedForms))
                    return;

                Loggers.Main.Debug($"[{dataSource.Connection.Server}/{dataSource.Connection.DataBase}] Обнаружено отчетов: {savedForms.Rows.Count}");
                var savedFormsGroup = savedForms
                    .Rows.Cast<DataRow>()
                    .GroupBy(r => (FormCode: DataSetUtils.GetString(r, "CODE_FORM"), ExportFormat: DataSetUtils.GetValue(r, "TYPE_FORMAT", SavedFormExportFormatType.Undefined)));

                Loggers.Main.Debug($"[{dataSource.Connection.Server}/{dataSource.Connection.DataBase}] Различных групп отчетов: {savedFormsGroup.Count()}");

                foreach (var group in savedFormsGroup)
                {
                    var (formCode, exportFormat) = group.Key;
                    Loggers.Main.Debug($"[{dataSource.Connection.Server}/{dataSource.Connection.DataBase}] Отчетов в группе ({formCode}, {exportFormat}): {group.Count()}");
                    if (!groups.ContainsKey((formCode, exportFormat)))
                    {
                        // The group folder sits under the temp path in a subfolder named by date,
                        // with a last segment taken from GetFakeLink. Math.Abs keeps a minus sign
                        // out of that folder name.
                        var groupFolder = Path.Combine(Path.GetTempPath(), onDate, Math.Abs(SvodConstants.GetFakeLink()).ToString());
                        var groupFiles = !string.IsNullOrEmpty(fileDictionary) ? new ConcurrentBag<string>() { fileDictionary } : new ConcurrentBag<string>();
                        groups.TryAdd((formCode, exportFormat), (groupFolder, groupFiles));
                    }

                    var (folder, files) = groups[(formCode, exportFormat)];

                    // Within this source and group, this maps organisation code to its renamed
                    // export files, so each organisation gets its own zip below.
                    Dictionary<string, List<string>> organizations = new Dictionary<string, List<string>>();
                    foreach (var row in group)
                    {
                        // Each saved form is exported alone, in a context of one item, into the
                        // group folder and in the group's format.
                        var savedForm = new SavedFormOpenInfo(row);
                        savedForm.DataSource = dataSource;
                        SavedFormsExportContext exportContext = new SavedFormsExportContext()
                        {
                            SavedForms = new List<SavedFormOpenInfo>(1) { savedForm },
                            Path = folder,
                            ExportFormat = exportFormat
                        };
                        // A fresh Guid in the identifier asks the provider for a model for this
                        // single form, and the model must be built before ExportReportAsync runs.
                        var exportModel = await SvodStaticModelProvider.ResolveModelAsync<SavedFormExportModel>(
                            dataSource, new SavedFormsDictionaryIdentifier() { Guid = Guid.NewGuid(), SavedForms = exportContext.SavedForms }, cancellationToken)
                            .ConfigureAwait(false);
                        await exportModel.BuildAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
                        var result = await exportModel.ExportReportAsync(exportContext, cancellationToken).ConfigureAwait(false);
                        // A null result or an empty document list skips the form silently.
                        // Otherwise only the first document is used, and its organisation code
                        // comes from the first row of ExportInfo.
                        if (result != null && result.ExportedDocuments.Count > 0)
                        {
                            var document = result.ExportedDocuments[0];
                            var organizationCode = DataSetUtils.GetString(document.ExportInfo.Rows[0], "ORGANIZATION_CODE");
                            var documentFile = document.FileName;
                            // The organisation code is inserted before the extension. For example,
                            // f.xlsx with code 0101 becomes f_0101.xlsx; if that file exists, the
                            // loop tries f_0101_1.xlsx, then f_0101_2.xlsx, and so on.
                            var documentFileNew = Path.ChangeExtension(documentFile, null) + "_" + organizationCode + Path.GetExtension(documentFile);
                            var i = 0;
                            while (File.Exists(documentFileNew))
                                documentFileNew = $"{Path.ChangeExtension(documentFile, null)}_{organizationCode}_{++i}{Path.GetExtension(documentFile)}";

                            try
                            {
                                // If the move throws and the original file is still present, the
                                // original path is recorded instead of the new name.
                                File.Move(documentFile, documentFileNew);
                            }
                            catch
                            {
                                if (File.Exists(documentFile))
                                {
                                    documentFileNew = documentFile;
                                }
                            }

                            if (!organizations.ContainsKey(organizationCode))
                                organizations.Add(organizationCode, new List<string>());
                            organizations[organizationCode].Add(documentFileNew);
                        }
                    }

                    // архивируем при необходимости
                    foreach (var item in organizations)
                    {
                        var archiveName = Path.Combine(folder, PathHelper.ReplaceInvalidFileNameChars(item.Key) + ".zip");
                        // Each organisation's files are zipped into <code>.zip in the group
                        // folder, with invalid file name characters replaced. deleteSeeds removes
                        // the individual exports, so only the zip is added to the group bag.
                        await this.archiever.CompressAsync(item.Value, archiveName, (BatchEntryName)EntryName.FileName, deleteSeeds: true, cancellationToken: cancellationToken).ConfigureAwait(false);
                        files.Add(archiveName);
                    }
                }
                return;
            }));

            // Every group is mailed to the same recipient list, and %form_code% in the subject and
            // body is replaced by the group's form code.
            foreach (var file in groups)
            {
                string formCode = file.Key.FormCode;

                var (folder, files) = file.Value;
                string overrideSubject = subject.Replace("%form_code%", formCode);
                string overrideBody = body.Replace("%form_code%", formCode);

                string status = "sending";
                string description = string.Empty;

                try
                {
                    // архивируем при необходимости
                    var archiveName = Path.Combine(folder, onDate + ".zip");
                    // Bundles the organisation zips and the shared organisation list into one
                    // archive per group; the inputs are kept and removed with the group folder
                    // or after all groups.
                    await this.archiever.CompressAsync(files, archiveName, (BatchEntryName)EntryName.FileName, deleteSeeds: false, cancellationToken: cancellationToken).ConfigureAwait(false);

                    // The mail is sent only if the combined archive exists on disk; otherwise the
                    // log entry records a failure with a description.
                    if (!string.IsNullOrEmpty(archiveName) && File.Exists(archiveName))
                    {
                        await this.mailer.SendMailAsync(DataSource, emails, overrideSubject, overrideBody, new List<string>(1) { archiveName }, cancellationToken).ConfigureAwait(false);
                        status = "sent";
                    }
                    else
                    {
                        status = "failed";
                        description = "Конечный архив не был создан...";
                    }
                }
                catch (Exception ex)
                {
                    // The error is saved and then written into the log as the message, any inner
                    // message after " ---> " and the stack trace, so one failing group does not
                    // stop the remaining groups.
                    ExceptionUtils.SaveError(DataSource, ex.Message, ex);
                    status = "failed";
                    description = ex.Message + (ex.InnerException != null ? " ---> " + ex.InnerException.Message : string.Empty) + Environment.NewLine + ex.StackTrace;
                }
                finally
                {
                    // The group folder and everything in it are deleted whatever the outcome, and
                    // then the status and description are logged.
                    PathHelper.DeleteDirectory(folder);
                    await this.mailer.SaveLogAsync(DataSource, (short)LogType.EmailExportFormId, emails, overrideSubject, overrideBody, status, description, cancellationToken).ConfigureAwait(false);
                }

            }

            // The shared xlsx is deleted only here, after all groups, because every group archive
            // includes it and it was compressed with deleteSeeds off.
            PathHelper.DeleteFile(fileDictionary);
            return;
        }
    }
}
