/*
 * Runs scheduled jobs of the task assembly through the task scheduler pages of the host. One site,
 * with its database, is started once for the whole class by the Site fixture and is shared by
 * every test. Each test creates its own task in category 10 with CreateAsync, runs it with
 * ManualTaskRun, and checks the run answer, the task row, the event log or the database. Because
 * state is shared, every test uses its own task link (21 to 27) and its own rows, and a database
 * check is limited to rows that its own test added.
 */
using Allabex.TaskSchedulerService.Common.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// 053's pages over the task scheduler stand-in that holds 031's scheduled jobs (its setting TaskAssemblies, as the
/// host's): the jobs listed, a job made on a page run by hand on the session's Svod database (the stand-in's own for a job with
/// no settings of its own: the same), a refusing job's message,
/// a one-time trigger run once (the stand-in looks at its triggers every 0.2 s).
/// </summary>
public class SvodScheduledJobsTests : IClassFixture<SvodScheduledJobsTests.Site>
{
    /// <summary>
    /// A class fixture, so InitializeAsync runs once before the first test and DisposeAsync after
    /// the last.
    /// </summary>
    public sealed class Site : IAsyncLifetime
    {
        public TaskSchedulerSite Value { get; private set; }

        public async Task InitializeAsync()
        {
            // The assembly is named in both option arrays, each in its own key form, so that the
            // service and the host list the same jobs; the SQL scripts create the tables the jobs
            // read.
            Value = await TaskSchedulerSite.StartAsync(["--TaskAssemblies:0", "Allabex.Svod.DomainPresenters.dll", "--TriggerCheckSeconds", "0.2"],
                ["--TaskScheduler:TaskAssemblies:0=Allabex.Svod.DomainPresenters.dll"],
                ["031_AllabexSvodDomainPresenters/sql/planner.sql", "031_AllabexSvodDomainPresenters/sql/report_task_list.sql", "031_AllabexSvodDomainPresenters/sql/notice_auto.sql",
                 "031_AllabexSvodDomainPresenters/sql/data_sources_map.sql", "031_AllabexSvodDomainPresenters/sql/eds_schema.sql", "031_AllabexSvodDomainPresenters/sql/eds_sign_lost.sql",
                 "045_AllabexWebNextCore/sql/user_settings.sql"],
                new CategoryNodeData("Свод", [], false, []) { Link = 10 });
            // The tests rely on this single sign-in; none of them signs in by itself.
            Assert.Equal("true", await Value.Host.PostAsync("TaskScheduler/Authenticate", """{"Login":"admin","Password":"admin"}"""));
        }

        public async Task DisposeAsync() => await Value.DisposeAsync();
    }

    private readonly TaskSchedulerSite m_site;

    public SvodScheduledJobsTests(Site site) => m_site = site.Value;

    /// <summary>Makes the task on the page (as a new task of the category 10, with the session's database) and gives its row.</summary>
    private async Task<Func<Task<JToken>>> CreateAsync(int link, string taskId, string settings, string trigger = "")
    {
        // IsCreate adds a new node under category 10. An empty trigger gives an empty triggersData
        // array, and settings is spliced in as raw JSON.
        Assert.Equal("true", await m_site.Host.PostAsync("TaskScheduler/RemoteAddOrUpdateNodeData",
            $$"""{"ParentLink":10,"IsCreate":true,"Nodes":[{"link":{{link}},"taskId":"{{taskId}}","name":"{{taskId}}","enabled":true,"allowPerformTask":true,"triggersData":[{{trigger}}],"settings":{{settings}}}]}"""));
        // The returned function re-reads the category on every call, so it shows the row as it
        // stands after a run; Single throws when the link is missing or repeated.
        return async () => JArray.Parse(await m_site.Host.PostAsync("TaskScheduler/GetCategoryTasks", """{"CategoryLink":10}""")).Single(t => (int)t["link"] == link);
    }

    /// <summary>
    /// Gives the log entries in the order the answer lists them, as action and result pairs.
    /// </summary>
    private async Task<(string Action, string Result)[]> LogAsync(int link) =>
        JArray.Parse(await m_site.Host.PostAsync("TaskScheduler/GetEventLog", $$"""{"TaskLink":{{link}}}""")).Select(e => ((string)e["action"], (string)e["result"])).ToArray();

    [Fact]
    public async Task GetScheduledTasks_lists_the_jobs_of_the_services_task_assemblies()
    {
        var tasks = JArray.Parse(await m_site.Host.PostAsync("TaskScheduler/GetScheduledTasks", "{}"));

        Assert.Contains(tasks, t => (string)t["id"] == "Svod.Notice.Auto" && (string)t["name"] == "Создание уведомлений");
        Assert.Contains(tasks, t => (string)t["id"] == "ImportBFTDicts");
    }

    [Fact]
    public async Task ManualTaskRun_runs_the_notices_job_on_the_session_database()
    {
        // Timing 1 has two users and forms 7 and 8, and a saved form exists only for form 8. The
        // test expects the job to make two notices for form 7.
        await m_site.Database.ExecuteAsync(@"insert into dbo.timing (name) values ('Квартал'); insert into dbo.timing_user values (1, 10), (1, 11);
            insert into dbo.timing_form (link_timing, link_form) values (1, 7), (1, 8); insert into dbo.timing_budget_tree values (1, 2, 3);
            insert into dbo.timing_period values (1, 1, 1, '2020-01-01', '2020-03-31'), (1, 1, 2, '2999-04-01', '2999-06-30');
            insert into dbo.saved_form (link_task, link_form, link_organization, link_budget, ""year"", period_type, period_number) values (1, 8, 3, 2, 2020, 1, 1)");
        var row = await CreateAsync(21, "Svod.Notice.Auto", "{}");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":21}"""));

        Assert.Equal("Выполнено успешно", (string)run["result"]);
        Assert.Equal(2L, await m_site.Database.ScalarAsync("select count(*) from dbo.notice where link_form = 7"));
        Assert.Equal("Выполнено успешно", (string)(await row())["lastResult"]);
        // A run logs a start entry with no result, then an end entry carrying the result.
        Assert.Equal([("Задача запущена", null), ("Задача завершена", "Выполнено успешно")], await LogAsync(21));
    }

    [Fact]
    public async Task ManualTaskRun_of_a_refusing_job_fails_with_the_jobs_message()
    {
        var row = await CreateAsync(22, "ImportBFTDicts", """{"ServiceUrl":"http://127.0.0.1:9/"}""");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":22}"""));

        // The run answer carries the job's own message, while the row shows only the general error
        // status text.
        Assert.Equal("The protocol of the BFT service is not known.", (string)run["result"]);
        Assert.Equal("Выполнено с ошибкой", (string)(await row())["lastResult"]);
        Assert.Equal("The protocol of the BFT service is not known.", (await LogAsync(22))[^1].Result);
    }

    [Fact]
    public async Task ManualTaskRun_of_the_task_reports_job_reads_its_saved_settings_and_ends_at_its_refusal()
    {
        await CreateAsync(24, "Svod.CreateTaskReport.Auto", """{"Tasks":"T1; T2"}""");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":24}"""));

        // The settings name T1 first, and the run stops at it, so T2 is never reached.
        Assert.Equal("Which reports of the task T1 are due for creation is shown in no part.", (string)run["result"]);
        Assert.Equal("Which reports of the task T1 are due for creation is shown in no part.", (await LogAsync(24))[^1].Result);
    }

    [Fact]
    public async Task ManualTaskRun_of_FindSignFiles_runs_on_the_services_database()
    {
        await m_site.Database.ExecuteAsync(@"insert into dbo.r_eds_sign values (1, 17, '1901-03-01', 'x\1901\f_17_a.txt', null), (2, 18, '1901-05-01', 'x\1901\f_18_a.txt', null)");
        // the job's folder D:\SigFiles\ is a relative one off Windows
        Directory.CreateDirectory(@"D:\SigFiles\/1901");
        // Only a_17_1.sig carries a number that matches a row (17); b_99_1.sig matches none.
        File.WriteAllLines(@"D:\SigFiles\/1901/1901.txt", [@"s\a_17_1.sig", @"s\b_99_1.sig"]);
        await CreateAsync(25, "FindSignFiles", "{}");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":25}"""));
        // The folder is deleted before the asserts, so a failing assert does not leave it behind.
        Directory.Delete(@"D:\SigFiles\", true);

        Assert.Equal("Выполнено успешно", (string)run["result"]);
        // Row 17 gets its file and row 18 stays null, which shows as an empty string after the
        // bar. The filter link_sign < 10 keeps out rows that another test adds to the shared
        // database.
        Assert.Equal(@"s\a_17_1.sig|", await m_site.Database.ScalarAsync("select string_agg(coalesce(sig_file_path, ''), '|' order by link_sign) from dbo.r_eds_sign where link_sign < 10"));
    }

    [Fact]
    public async Task ManualTaskRun_of_CheckDocumentsForSign_counts_the_reports_waiting_and_opens_their_list()
    {
        // two reports of a form of a signature scheme wait; the service answers the question with its first button, to open their list
        // (no host shows a screen in the service, so the run ends there)
        await m_site.Database.ExecuteAsync(@"insert into dbo.eds_schema values (1, 'Схема'); insert into dbo.eds_schema_form values (1, 31);
            insert into dbo.saved_form (link_task, link_form, ""year"") values (1, 31, 2020), (1, 31, 2021), (1, 32, 2020)");
        await CreateAsync(26, "CheckDocumentsForSign", "{}");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":26}"""));

        Assert.Equal("Выполнено успешно", (string)run["result"]);
    }

    [Fact]
    public async Task ManualTaskRun_of_CheckFilesOnUploadService_stores_the_signatures_whose_file_the_upload_service_lacks()
    {
        var storage = Directory.CreateTempSubdirectory("upload").FullName;
        // A real upload service on a free port holds its files in the temporary folder.
        await using var upload = new WebApplicationFactory<Allabex.UploadService.Program>().WithWebHostBuilder(b => b.UseSetting("UploadService:StorageLocation", storage).UseSetting("urls", "http://127.0.0.1:0"));
        upload.UseKestrel();
        // UseKestrel must come before StartServer so that the server listens on a network address
        // that the job can reach.
        upload.StartServer();
        var address = upload.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        using var client = new HttpClient { BaseAddress = new Uri(address) };
        client.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String("admin:admin"u8.ToArray()));
        // Uploads three bytes as a.sig; the answer is a JSON string holding the stored path, which
        // is used for row 11.
        var kept = JsonConvert.DeserializeObject<string>(await (await client.PostAsync("api/UploadFile?filePrefix=svod&FileName=a.sig&Size=3", new StringContent("sig"))).Content.ReadAsStringAsync());
        // 14's path is empty (FindSignFiles found no file for it): there is no file to check
        await m_site.Database.ExecuteAsync(@"select dbo.set_val('IMAGES', 'STORAGE_TYPE', 'Service'); select dbo.set_val('IMAGES', 'STORAGE_ADDRESS', @address);
            insert into dbo.r_eds_sign values (11, 1, '2020-01-01', null, @kept), (12, 1, '2020-01-01', null, 'svod/lost.sig'), (13, 1, '2020-01-01', null, 'svod/gone.sig'),
                (14, 1, '2020-01-01', null, '')",
            new("address", address.Replace("//", "//admin:admin@")), new("kept", kept));
        // The settings point image storage at the upload service, with admin:admin put into the
        // address. Of rows 11 to 14, only 12 and 13 name files the service lacks.
        await CreateAsync(27, "Svod.CheckFilesOnUploadService", "{}");

        var run = JObject.Parse(await m_site.Host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":27}"""));
        // The storage folder is removed before the asserts.
        Directory.Delete(storage, true);

        Assert.Equal("Выполнено успешно", (string)run["result"]);
        // Row 11's file exists and row 14's path is empty, so only 12 and 13 are stored as lost.
        Assert.Equal("12 svod/lost.sig|13 svod/gone.sig", await m_site.Database.ScalarAsync("select string_agg(link_sign || ' ' || path, '|' order by link_sign) from dbo.r_eds_sign_lost"));
    }

    [Fact]
    public async Task A_one_time_trigger_runs_its_job_once_when_it_falls_due()
    {
        // The due time is local time one second ahead, written with milliseconds to match the
        // trigger's OneTime field.
        var at = DateTime.Now.AddSeconds(1).ToString("yyyy-MM-ddTHH:mm:ss.fff");
        // The AT placeholder in the trigger JSON is replaced with the due time.
        var row = await CreateAsync(23, "ImportBFTDicts", """{"ServiceUrl":"http://127.0.0.1:9/"}""",
            """{"Trigger":{"Type":"Allabex.Core.DomainModels.Triggers.ScheduledTrigger, Allabex.TaskSchedulerService.Common","SerializableSettings":{"Object":{"Description":"Однократно","Schedule":{"ScheduleType":"OneTime","OneTime":"AT"}}}}}""".Replace("AT", at));

        // Polls every 100 ms, at most 100 times (about 10 s), until lastTime is set by the first
        // run.
        for (var waited = 0; (await row())["lastTime"]!.Type == JTokenType.Null && waited < 100; waited++)
            await Task.Delay(100);
        // 600 ms covers three trigger checks at 0.2 s, so a second firing would show in the log.
        await Task.Delay(600);

        Assert.Equal(["Задача запущена", "Задача завершена"], (await LogAsync(23)).Select(e => e.Action));
    }
}
