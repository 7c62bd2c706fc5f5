/*
 * Runs menu commands and scheduled jobs against the test database, some by calling a task method
 * directly and others through Core.Tasks.TaskProvider after registering a task class. TaskProvider
 * runs receive connection settings from Settings() together with the test connection's password.
 * Scheduler jobs are looked up by name and built with Activator.CreateInstance. Several tests set
 * process-wide state before running: SvodApplication.CurrentUser, ApplicationContext.Current and
 * the configured data source type, the last of which is put back after its run. Temporary folders
 * and a local HTTP listener stand in for the file system and the remote service the jobs reach.
 */
using System.Net;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.TaskSchedulerService.Common.Tasks;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>031's menu commands and scheduled jobs: the light opening of a universal dictionary for editing, the export of the waiting reports to a folder, the import of Excel files, the batch import of reports from a folder, the Octopus calendar's organisation list; the map of the databases the commands and screens make with nothing given.</summary>
    [Collection("ChooseBox")]
    public class MenuCommandsAndJobsTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task OpenUniDictLight_OpensTheDictionaryForEditingInATabUnderTheNameReadFromTheDatabase()
        {
            // The dictionary is deleted before being inserted, so link 2111 names exactly one
            // dictionary with a known name on every run.
            await LoadAsync("unidict.sql", "unidict_item.sql");
            await m_db.ExecuteAsync("delete from dbo.unidict where link_diction = 2111; insert into dbo.unidict (link_diction, code, name) values (2111, 'OKTMO', 'ОКТМО')");
            SynchronizationContext.SetSynchronizationContext(null);

            UniDictTasks.OpenUniDictLight(m_db.DataSource, 2111);

            var presenter = Assert.Single(m_opened);
            // The tab's title is the dictionary's name column as read from the database, not its
            // code.
            Assert.Equal("ОКТМО", ((Core.Views.Abstract.ViewContext.FrameContext)presenter.ViewContext).FrameInfo.Text);
            // No message box was shown while opening.
            Assert.Empty(m_box.Shown);
        }

        [Fact]
        public async Task ExportToPathAuto_EndsWithAnErrorNamingTheSettingWhenAReportWaitsAndNoFolderIsSet()
        {
            // One active saved form is inserted, so the job has a report waiting to export.
            await LoadAsync("base_dictionary.sql", "report_task_list.sql", "saved_form_export_protocol.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active)
                values (9012, 901, 31, 'F0503117', 2026, 2, 1, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            // Registering the class makes the tasks it declares, including Svod.ExportToPath.Auto,
            // available to Execute by name.
            Core.Tasks.TaskProvider.RegisterTasks(typeof(P243nTasks));
            // No export folder is set anywhere, which is the case the test covers; the password is
            // copied from the test connection.
            var settings = new RemoteMessagingSettings { ConnectionSettings = Settings(), DecryptedPassword = m_db.DataSource.Connection.Password };

            var state = (Core.Tasks.TaskState)Core.Tasks.TaskProvider.Execute("Svod.ExportToPath.Auto", settings);

            // The job reports the missing setting in its result instead of throwing, and the text
            // starts with the sentence naming it.
            Assert.Equal(Core.Tasks.TaskResultType.Error, state.ResultType);
            Assert.StartsWith("Не указан путь для выгрузки файлов", state.ResultText);
        }

        [Fact]
        public async Task DataSourcesMap_MadeWithNothingReadsTheMapOfTheDatabaseTheUserLoggedInTo()
        {
            // External source 7 points at the database svod_district and is mapped to the pair 2
            // and 3.
            await LoadAsync("data_sources_map.sql");
            await m_db.ExecuteAsync(@"delete from dbo.external_source; delete from dbo.external_source_org;
                insert into dbo.external_source values (7, 'Район', '127.0.0.1', 'svod_district'); insert into dbo.external_source_org values (7, 2, 3)");
            // The map falls back to the current user's original data source, so that source is set
            // to the test database.
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };
            var map = new Allabex.Svod.DomainModels.SvodDataSourcesMap();

            // Fill is called with both arguments null, as the commands and screens call it.
            map.Fill(null, null);

            // The mapped pair resolves to a data source over svod_district.
            Assert.Equal("svod_district", map.GetDataSource(2, 3).Connection.DataBase);
            // An unmapped pair such as 2 and 4 gets back the very DataSource instance the user
            // logged in with.
            Assert.Same(m_db.DataSource, map.GetDataSource(2, 4));
        }

        [Fact]
        public async Task ImportExcelFiles_EndsWithAnErrorAndLeavesTheFileWhenItsImportFails()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // One folder holds the file to import; the other is where
            // PATH_FOR_EXCEL_IMPORTED_FILES sends imported files.
            var folder = Directory.CreateTempSubdirectory("svod-excel").FullName;
            var imported = Directory.CreateTempSubdirectory("svod-excel-done").FullName;
            var file = Path.Combine(folder, "f0503117.xlsx");
            // The file has the workbook's extension but holds a single character, so its import
            // fails.
            await File.WriteAllTextAsync(file, "?");
            // The settings row links the source folder to the XLS import settings record. Both
            // paths are passed as parameters.
            await m_db.ExecuteAsync(@"delete from dbo.excel_import_settings; delete from dbo.base_dictionary_row where entity_id = 'EXCEL_IMPORT_SETTINGS';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (3501, 'EXCEL_IMPORT_SETTINGS', 'XLS', 'Импорт отчетов');
                insert into dbo.excel_import_settings (link, path) values (3501, @folder); select dbo.set_val('PATH_FOR_EXCEL_IMPORTED_FILES', 'CHAR_VALUE', @imported)",
                new Npgsql.NpgsqlParameter("folder", folder), new Npgsql.NpgsqlParameter("imported", imported));
            SynchronizationContext.SetSynchronizationContext(null);
            Allabex.Core.ApplicationContext.Current = new ClientContext();
            SvodApplication.CurrentUser = new SvodCurrentUser { OriginalDataSource = m_db.DataSource };
            // Registering the class makes the ImportExcelFiles task available to Execute by name.
            Core.Tasks.TaskProvider.RegisterTasks(typeof(SystemDictionsTasks));

            // the import of the file refuses (the Excel format of the reports is shown nowhere)
            var state = (Core.Tasks.TaskState)Core.Tasks.TaskProvider.Execute("ImportExcelFiles", new ServerJobSettings { ConnectionSettings = Settings(), DecryptedPassword = m_db.DataSource.Connection.Password }, null);

            Assert.Equal(Core.Tasks.TaskResultType.Error, state.ResultType);
            // The file is still in the source folder, so a failed import does not move it to the
            // imported folder.
            Assert.True(File.Exists(file));
            // Both folders are removed recursively, with the file left behind inside the first.
            Directory.Delete(folder, true);
            Directory.Delete(imported, true);
        }

        [Fact]
        public async Task BatchImportReports_StoresTheProtocolOfARunThatFoundNoFiles()
        {
            await LoadAsync("planner_batch_import_log.sql");
            // The log is emptied, so the one protocol read at the end is this run's.
            await m_db.ExecuteAsync("delete from dbo.planner_batch_import_log");
            // The folder is created empty, so the job finds no files to import.
            var folder = Directory.CreateTempSubdirectory("svod-batch").FullName;
            SynchronizationContext.SetSynchronizationContext(null);
            // no one logged in: the job signs in as the user of its settings
            SvodApplication.CurrentUser = null;
            Core.Tasks.TaskProvider.RegisterTasks(typeof(BatchImportReportsTask));
            // the job's database is of the kind of server the application's configuration names
            var config = Core.Configuration.CustomSettings.Config;
            // The configured kind is saved here and put back right after Execute returns.
            var kind = config.DataSourceType;
            config.DataSourceType = m_db.DataSource.Connection.DataSourceType;

            // The job gets the empty folder as SelectedDir together with the connection settings
            // and password.
            var state = (Core.Tasks.TaskState)Core.Tasks.TaskProvider.Execute("Svod.BatchImportReports.Auto", new Allabex.Svod.Utils.Settings.Report.SavedForm.BatchImportReportsSettings
                { ConnectionSettings = Settings(), DecryptedPassword = m_db.DataSource.Connection.Password, SelectedDir = folder });
            config.DataSourceType = kind;

            // A run that finds no files still ends in success.
            Assert.Equal(Core.Tasks.TaskResultType.Success, state.ResultType);
            // the protocol was lost: the procedure the job names had no schema
            Assert.Equal(new[] { "<br>В указанной директории отстутствуют файлы для пакетного импорта отчетов" },
                await m_db.QueryAsync("select protocol from dbo.planner_batch_import_log"));
            // A non-recursive delete is enough because the run left the folder empty.
            Directory.Delete(folder);
        }

        /// <summary>The connection to the class's database as a scheduled job's settings give it.</summary>
        Allabex.DbClient.ConnectionSettings Settings()
        {
            var connection = m_db.DataSource.Connection;
            // The password is not part of these settings; each caller passes it separately as
            // DecryptedPassword.
            return new Allabex.DbClient.ConnectionSettings { DataSourceType = connection.DataSourceType, Server = connection.Server, DataBase = connection.DataBase, UserName = connection.UserName };
        }

        [Fact]
        public async Task LoadTaskFromOctopusGa_AsksTheOrganisationsWithTheLoginAndEndsWhenThereIsNoNewData()
        {
            using var listener = new HttpListener();
            // A random port between 20000 and 40000 is taken for a local listener.
            var port = new Random().Next(20000, 40000);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The organisation list URL points at the listener's /org path, and the login and
            // password settings are written next to it.
            await m_db.ExecuteAsync($"select dbo.set_val('OCTOPUS_URL_ORG', 'CHAR_VALUE', 'http://127.0.0.1:{port}/org'); select dbo.set_val('OCTOPUS_LOGIN', 'CHAR_VALUE', 'svod'); select dbo.set_val('OCTOPUS_PASSWORD', 'CHAR_VALUE', 'pw')");
            string authorization = null;
            // The listener serves one request only: it records the Authorization header and
            // answers with the body text the job treats as no new data.
            var serving = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                authorization = context.Request.Headers["Authorization"];
                var body = System.Text.Encoding.UTF8.GetBytes("Нет новых данных");
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("LoadTaskFromOctopusGa", out var type));
            // The constructor arguments are the deps, an options loader, a proxy provider built
            // with null, and planner tasks, in that order.
            var task = (SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null),
                new OptionsLoader(), new Allabex.Services.Common.Proxy.ProxyProvider(null), new PlannerTasks());

            await task.RunAsync(CancellationToken.None);

            // Awaiting the server makes sure the request was handled and its header recorded
            // before the assertions read it.
            await serving;
            // The job must send Basic authentication built from the login and password joined by a
            // colon, UTF-8 encoded and base64 encoded.
            Assert.Equal("Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("svod:pw")), authorization);
            // Getting the no-new-data reply ends the job as complete.
            Assert.Equal(TaskResultType.Complete, task.TaskState.ResultType);
        }
    }
}
