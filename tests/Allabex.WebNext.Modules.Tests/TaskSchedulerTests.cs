/*
 * Runs the task scheduler module end to end through the web host that TaskSchedulerSite starts.
 * That host sits beside a scheduler service serving one category (link 10) and one task in it
 * (link 11). Each test posts JSON to TaskScheduler endpoints and checks the body or the status
 * code. xUnit makes a new instance per test, so InitializeAsync builds a fresh site, database and
 * host for every test, and DisposeAsync tears them down.
 */
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

public class TaskSchedulerTests : IAsyncLifetime
{
    private TaskSchedulerSite m_site;
    private TestHost m_host;

    public async Task InitializeAsync()
    {
        var category = new CategoryNodeData("Ночные", [], false, []) { Link = 10 };
        // ParentLink 10 puts the task under the category above, and AllowPerformTask is read back
        // by the first test as allowPerformTask true.
        var task = new TaskNodeData("EXPORT", "Выгрузка", "Выгрузка за день", [], []) { Link = 11, ParentLink = 10, AllowPerformTask = true, TaskSettings = new DataSourceTaskSettings() };
        m_site = await TaskSchedulerSite.StartAsync(category, task);
        m_host = m_site.Host;
    }

    public async Task DisposeAsync() => await m_site.DisposeAsync();

    [Fact]
    public async Task Signed_in_user_loads_categories_and_tasks_and_runs_a_task()
    {
        // The body of a successful sign-in is the text "true"; the third test shows that after a
        // refused one, later calls are answered 401 too.
        Assert.Equal("true", await m_host.PostAsync("TaskScheduler/Authenticate", """{"Login":"admin","Password":"admin"}"""));
        var categories = JObject.Parse(await m_host.PostAsync("TaskScheduler/LoadCategories", "{}"));
        var loaded = JObject.Parse(await m_host.PostAsync("TaskScheduler/LoadCategory", """{"CategoryLink":10}"""));
        var tasks = JArray.Parse(await m_host.PostAsync("TaskScheduler/GetCategoryTasks", """{"CategoryLink":10}"""));
        var run = JObject.Parse(await m_host.PostAsync("TaskScheduler/ManualTaskRun", """{"TaskLink":11}"""));
        var log = JArray.Parse(await m_host.PostAsync("TaskScheduler/GetEventLog", """{"TaskLink":11}"""));

        Assert.Equal(("Ночные", 10), ((string)categories["categories"]![0]!["text"], (int)categories["categories"]![0]!["link"]));
        Assert.Equal("Ночные", (string)loaded["name"]);
        Assert.Equal(("EXPORT", "Выгрузка", true), ((string)tasks[0]["taskId"], (string)tasks[0]["name"], (bool)tasks[0]["allowPerformTask"]));
        // the stand-in holds no task class of the code EXPORT: its run fails
        Assert.Equal("Задача EXPORT не найдена", (string)run["result"]);
        // The failed run still writes two event log entries, checked in this order.
        Assert.Equal(["Задача запущена", "Задача завершена"], log.Select(e => (string)e["action"]));
    }

    /// <summary>
    /// A trigger saved with a new task and then saved with the state Delete is gone (053 names it by itself, index -1).
    /// </summary>
    [Fact]
    public async Task A_trigger_saved_as_deleted_leaves_the_task()
    {
        await m_host.PostAsync("TaskScheduler/Authenticate", """{"Login":"admin","Password":"admin"}""");
        // The $$$ raw string makes {{{ }}} the interpolation holes, so the JSON braces stay
        // literal. state is spliced into the trigger object after Settings: empty on creation, or
        // lastState 2 for the Delete state named in the test's summary.
        string Save(bool create, string state) => $$$"""{"ParentLink":10,"IsCreate":{{{(create ? "true" : "false")}}},"Nodes":[{"link":12,"taskId":"NIGHT","name":"Отчет","triggersData":[{"Trigger":{"Type":"Allabex.Core.DomainModels.Triggers.IntervalTrigger, Allabex.TaskSchedulerService.Common","Settings":{"Interval":60}{{{state}}}}}]}]}""";
        // Counts the triggersData of task link 12 in category 10; Single throws if that task is
        // missing or appears twice.
        async Task<int> Triggers() => JArray.Parse(await m_host.PostAsync("TaskScheduler/GetCategoryTasks", """{"CategoryLink":10}""")).Single(t => (int)t["link"] == 12)["triggersData"]!.Count();

        await m_host.PostAsync("TaskScheduler/RemoteAddOrUpdateNodeData", Save(true, ""));
        var before = await Triggers();
        // IsCreate false with the same link 12 updates the task made by the first save.
        var deleted = await m_host.PostAsync("TaskScheduler/RemoteAddOrUpdateNodeData", Save(false, ",\"lastState\":2"));

        // Expected trace: one trigger after creation, "true" as the body of the delete save, and
        // zero triggers after it.
        Assert.Equal((1, "true", 0), (before, deleted, await Triggers()));
    }

    [Fact]
    public async Task A_refused_sign_in_answers_with_the_services_code_and_the_stored_login_keeps_being_refused()
    {
        // Calls Client directly instead of PostAsync, which returns only the body, because the
        // status code is asserted.
        var refused = await m_host.Client.PostAsync("TaskScheduler/Authenticate", new StringContent("""{"Login":"admin","Password":"x"}""", System.Text.Encoding.UTF8, "application/json"));
        // Sent with the same cookie as the refused sign-in, so a 401 here shows the refusal stays
        // with that session.
        var later = await m_host.Client.PostAsync("TaskScheduler/LoadCategories", new StringContent("{}", System.Text.Encoding.UTF8, "application/json"));

        Assert.Equal(401, (int)refused.StatusCode);
        Assert.Contains("Неверный логин или пароль", await refused.Content.ReadAsStringAsync());
        Assert.Equal(401, (int)later.StatusCode);
    }
}
