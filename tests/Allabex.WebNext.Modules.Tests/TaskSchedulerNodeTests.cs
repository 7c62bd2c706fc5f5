/*
 * Covers the task scheduler node endpoints of the host: moving, removing, saving, loading,
 * exporting and importing tasks. xUnit makes a new instance for each test, so each test starts a
 * fresh site holding categories 10 and 20 and task 11 in category 10. Most checks go through the
 * host endpoints. SchedulerNodes reads the nodes straight from the scheduler service, to see what
 * it actually stores.
 */
using Allabex.TaskSchedulerService.Common.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// The task scheduler's (053) node jobs, against the scheduler stand-in: moving a task
/// to another category, removing it, cleaning its event log, loading one task of a category, and exporting the
/// tasks of a category to a file.
/// </summary>
public class TaskSchedulerNodeTests : IAsyncLifetime
{
    private TaskSchedulerSite m_site;
    private WebApplication m_service;
    private TestHost m_host;

    public async Task InitializeAsync()
    {
        var night = new CategoryNodeData("Ночные", [], false, []) { Link = 10 };
        var day = new CategoryNodeData("Дневные", [], false, []) { Link = 20 };
        // The only task: id EXPORT, link 11, under category 10.
        var task = new TaskNodeData("EXPORT", "Выгрузка", "Выгрузка за день", [], []) { Link = 11, ParentLink = 10, AllowPerformTask = true, TaskSettings = new DataSourceTaskSettings() };
        m_site = await TaskSchedulerSite.StartAsync(night, day, task);
        (m_service, m_host) = (m_site.Service, m_site.Host);
        // All later calls rely on this sign-in.
        Assert.Equal("true", await m_host.PostAsync("TaskScheduler/Authenticate", """{"Login":"admin","Password":"admin"}"""));
    }

    public async Task DisposeAsync() => await m_site.DisposeAsync();

    /// <summary>
    /// Gives the taskId values of one category in the order they are listed.
    /// </summary>
    private async Task<string[]> TaskIds(int category) =>
        JArray.Parse(await m_host.PostAsync("TaskScheduler/GetCategoryTasks", $$"""{"CategoryLink":{{category}}}""")).Select(t => (string)t["taskId"]).ToArray();

    [Fact]
    public async Task ChangeCategory_moves_the_task_under_the_other_category()
    {
        await m_host.PostAsync("TaskScheduler/ChangeCategory", """{"Links":[11],"CategoryLink":20}""");

        Assert.Empty(await TaskIds(10));
        Assert.Equal(new[] { "EXPORT" }, await TaskIds(20));
    }

    [Fact]
    public async Task RemoveCategoriesOrTasks_removes_the_task()
    {
        await m_host.PostAsync("TaskScheduler/RemoveCategoriesOrTasks", """{"Links":[11]}""");

        Assert.Empty(await TaskIds(10));
    }

    [Fact]
    public async Task CleanEventLog_empties_the_log_of_the_task()
    {
        // The run gives the log at least one entry, so that the empty check after CleanEventLog
        // proves something.
        await m_host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":11}""");
        Assert.NotEmpty(JArray.Parse(await m_host.PostAsync("TaskScheduler/GetEventLog", """{"TaskLink":11}""")));

        await m_host.PostAsync("TaskScheduler/CleanEventLog", """{"TaskLink":11}""");

        Assert.Empty(JArray.Parse(await m_host.PostAsync("TaskScheduler/GetEventLog", """{"TaskLink":11}""")));
    }

    [Fact]
    public async Task A_task_saved_on_the_page_moves_and_a_removed_category_leaves_the_refreshed_list()
    {
        var parameters = JObject.Parse(await m_host.PostAsync("TaskScheduler/LoadTaskParameters", """{"CategoryLink":10,"TaskLink":11}"""));
        // Without IsCreate, this updates task 11 and moves it to category 20 with a new
        // description.
        Assert.Equal("true", await m_host.PostAsync("TaskScheduler/RemoteAddOrUpdateNodeData",
            """{"ParentLink":20,"Nodes":[{"link":11,"taskId":"EXPORT","name":"Выгрузка","description":"За неделю","allowPerformTask":true,"triggersData":[]}]}"""));
        // Category 10 is removed only after the task has left it.
        await m_host.PostAsync("TaskScheduler/RemoveCategory", """{"Links":[10]}""");
        var categories = JObject.Parse(await m_host.PostAsync("TaskScheduler/RefreshCategories", "{}"));

        // The key is matched in any casing.
        Assert.NotNull(parameters.GetValue("ConnectionSettings", StringComparison.OrdinalIgnoreCase));
        // Read from the scheduler: the saved task id has no registered settings type, so its settings are not kept.
        Assert.Equal(("За неделю", 20), (await SchedulerNodes()).Where(n => (string)n["TaskID"] == "EXPORT").Select(n => ((string)n["Description"], (int)n["ParentLink"])).Single());
        Assert.Equal(["Дневные"], categories["categories"]!.Select(c => (string)c["text"]));
        // No task types are registered on this site, so the list of jobs is empty.
        Assert.Empty(JArray.Parse(await m_host.PostAsync("TaskScheduler/GetScheduledTasks", "{}")));
    }

    [Fact]
    public async Task LoadTask_gives_the_task_of_the_category()
    {
        var task = JObject.Parse(await m_host.PostAsync("TaskScheduler/LoadTask", """{"CategoryLink":10,"TaskLink":11}"""));

        Assert.Equal(("Выгрузка", "Выгрузка за день", 11), ((string)task["name"], (string)task["description"], (int)task["link"]));
    }

    [Fact]
    public async Task ExportTasks_gives_a_file_of_the_categorys_tasks()
    {
        // The raw client is used so that the status and the headers can be read.
        var response = await m_host.Client.PostAsync("TaskScheduler/ExportTasks", new StringContent("""{"CategoryLink":10}""", System.Text.Encoding.UTF8, "application/json"));
        var file = await response.Content.ReadAsStringAsync();

        Assert.True(response.IsSuccessStatusCode, file);
        // The file name starts with the category name and an underscore; FileNameStar is preferred
        // when it is present.
        Assert.StartsWith("Ночные_", response.Content.Headers.ContentDisposition?.FileNameStar ?? response.Content.Headers.ContentDisposition?.FileName);
        Assert.Contains("EXPORT", file);
        Assert.Contains("Выгрузка за день", file);
        Assert.DoesNotContain("Дневные", file);
    }

    /// <summary>
    /// A chosen task that is no longer in the category is left out; the others are exported.
    /// </summary>
    [Fact]
    public async Task ExportTasks_of_chosen_tasks_leaves_out_one_no_longer_in_the_category()
    {
        // Task 12 does not exist, so only task 11 can appear in the file.
        var response = await m_host.Client.PostAsync("TaskScheduler/ExportTasks", new StringContent("""{"CategoryLink":10,"TasksLink":[11,12]}""", System.Text.Encoding.UTF8, "application/json"));
        var file = await response.Content.ReadAsStringAsync();

        Assert.True(response.IsSuccessStatusCode, file);
        Assert.Contains("EXPORT", file);
    }

    /// <summary>
    /// A file the export made is imported into the other category: the scheduler gets a new task of the file's
    /// task under that category (read from the scheduler itself: the settings of a task id that no scheduler
    /// task type registers are not kept).
    /// </summary>
    [Fact]
    public async Task ImportTasks_adds_the_tasks_of_a_file_to_the_category()
    {
        var export = await (await m_host.Client.PostAsync("TaskScheduler/ExportTasks", new StringContent("""{"CategoryLink":10}""", System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsByteArrayAsync();
        var form = new MultipartFormDataContent { { new StringContent("20"), "CategoryLink" }, { new ByteArrayContent(export), "fileContent", "tasks.xml" } };

        var response = await m_host.Client.PostAsync("TaskScheduler/ImportTasks", form);

        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        // The answer lists the imported tasks and is read twice, once for each field.
        Assert.Equal(("EXPORT", "Выгрузка"), ((string)JArray.Parse(await response.Content.ReadAsStringAsync())[0]!["taskId"], (string)JArray.Parse(await response.Content.ReadAsStringAsync())[0]!["name"]));
        // The original stays in category 10 and the import adds a copy in category 20.
        Assert.Equal([10, 20], (await SchedulerNodes()).Where(n => (string)n["TaskID"] == "EXPORT").Select(n => (int)n["ParentLink"]).Order());
    }

    /// <summary>
    /// The nodes as the scheduler itself keeps them.
    /// </summary>
    private async Task<JToken> SchedulerNodes()
    {
        // Calls the scheduler service itself, bypassing the host, with its own bearer token.
        using var scheduler = new HttpClient { BaseAddress = new Uri(m_service.Urls.First()) };
        var token = JObject.Parse(await (await scheduler.PostAsync("/api/auth/token", new StringContent("""{"login":"admin","password":"admin"}""", System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
        scheduler.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", (string)token["AccessToken"]);
        // The nodes sit under Nodes.$values, the form Json.NET uses for arrays when it preserves
        // references.
        return JObject.Parse(await scheduler.GetStringAsync("/api/tree"))["Nodes"]!["$values"]!;
    }
}
