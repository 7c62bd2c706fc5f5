using System.IO.Compression;
using Allabex.Core.DomainModels.Triggers;
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json.Linq;

namespace Allabex.WebNext.Modules.Tests;

/// <summary>
/// 053's import of a file the export made, into the category 20: a zip of a category of several tasks, and a
/// task with a trigger.
/// </summary>
public class TaskSchedulerImportTests : IAsyncLifetime
{
    private TaskSchedulerSite m_site;

    public async Task InitializeAsync()
    {
        m_site = await TaskSchedulerSite.StartAsync(new CategoryNodeData("Ночные", [], false, []) { Link = 10 }, new CategoryNodeData("Дневные", [], false, []) { Link = 20 },
            new CategoryNodeData("По таймеру", [], false, []) { Link = 30 }, new TaskNodeData("EXPORT", "Выгрузка", "", [], []) { Link = 11, ParentLink = 10 },
            new TaskNodeData("IMPORT", "Загрузка", "", [], []) { Link = 12, ParentLink = 10 },
            new TaskNodeData("TIMER", "Таймер", "", [new IntervalTrigger { Settings = new() { Interval = 5 } }], []) { Link = 13, ParentLink = 30 });
        await m_site.Host.PostAsync("TaskScheduler/Authenticate", """{"Login":"admin","Password":"admin"}""");
    }

    public async Task DisposeAsync() => await m_site.DisposeAsync();

    private async Task<JArray> ImportAsync(int category, Func<byte[], byte[]> file, string name)
    {
        var export = await (await m_site.Host.Client.PostAsync("TaskScheduler/ExportTasks", new StringContent($$"""{"CategoryLink":{{category}}}""", System.Text.Encoding.UTF8, "application/json"))).Content.ReadAsByteArrayAsync();
        var response = await m_site.Host.Client.PostAsync("TaskScheduler/ImportTasks",
            new MultipartFormDataContent { { new StringContent("20"), "CategoryLink" }, { new ByteArrayContent(file(export)), "fileContent", name } });
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        return JArray.Parse(await m_site.Host.PostAsync("TaskScheduler/GetCategoryTasks", """{"CategoryLink":20}"""));
    }

    /// <summary>
    /// Every task of the file lands in the category (the save took the first task of the file only).
    /// </summary>
    [Fact]
    public async Task ImportTasks_of_a_zip_adds_every_task_of_the_file()
    {
        var tasks = await ImportAsync(10, export =>
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var entry = archive.CreateEntry("tasks.xml").Open())
                entry.Write(export);
            return zip.ToArray();
        }, "tasks.zip");

        Assert.Equal(["EXPORT", "IMPORT"], tasks.Select(t => (string)t["taskId"]));
    }

    /// <summary>
    /// A task of the file keeps its trigger (the import failed on it: its save read the trigger as the page's JSON).
    /// </summary>
    [Fact]
    public async Task ImportTasks_keeps_the_trigger_of_a_task()
    {
        var tasks = await ImportAsync(30, export => export, "tasks.xml");

        Assert.Equal(("TIMER", "Каждые 5 с"), ((string)tasks.Single()["taskId"], (string)tasks.Single()["triggersDescription"]));
    }
}
