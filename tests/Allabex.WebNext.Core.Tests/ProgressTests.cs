/*
 * Progress of long tasks is checked without a running task. TaskClient records the latest progress
 * for each client and task. GetStatus joins that progress with the result kept in the session
 * storage under the task id, and hands the result out only on the first poll. FabricMessage turns
 * file-transfer progress into message parameters.
 */
using Allabex.Core.DomainModels;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.ProgressMessage;
using Allabex.Webservice.Client.LongCommands;
using Autofac;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Progress of a list's loading: the rows loaded so far are kept per task and polled with the
/// task's result, which is handed out once.
/// </summary>
public class ProgressTests
{
    /// <summary>
    /// The status object's type is not named here, so its members are read by reflection; a missing
    /// name fails with an exception.
    /// </summary>
    private static object Part(object status, string name) => status.GetType().GetProperty(name)!.GetValue(status);

    [Fact]
    public async Task StatusGivesTheLatestProgressAndTheResultOnce()
    {
        using var env = new TestEnvironment();
        using var container = env.BuildContainer();
        var storage = container.Resolve<ISessionStorage>();
        var taskId = Guid.NewGuid().ToString("N");
        // The result is stored under the task id first, which is where GetStatus looks for it.
        await storage.PutAsync("client1", taskId, "done");

        await TaskClient.OnProgress("client1", taskId, new LoadingProgressEventArgs(10));
        await TaskClient.OnProgress("client1", taskId, new LoadingProgressEventArgs(25));
        // Only the latest progress counts: 25 replaces 10.
        var status = await TaskClient.GetStatus(taskId, "client1", storage);

        Assert.Equal(new object[] { taskId, 25, "Загрузка данных " }, Part(status, "status"));
        Assert.Equal("done", Part(status, "someObject"));
        // The second poll finds no result, because the first poll took it.
        Assert.Null(Part(await TaskClient.GetStatus(taskId, "client1", storage), "someObject"));
    }

    [Fact]
    public void FileLoadingProgressTellsPercentSpeedAndFile()
    {
        var info = new PrimaryServiceProgressInfo
        {
            Action = PrimaryServiceProgressInfo.Actions.InProcess,
            CurrentProgress = new PrimaryServiceProgressInfo.FileProgress { Percent = 50, Speed = 120, FileName = Path.Combine("in", "a.xml"), FileSize = 2048 }
        };

        // The message keeps only the file's name from the path, and shows the percent with the
        // speed and the name with the size.
        var message = new FabricMessage(new PushProgressChangedEventArgs(0, info) { TaskID = "t1" }).GetMessageParamsObjects();

        Assert.Equal(new object[] { "t1", "50 (120 kb/s)", "a.xml (2048 byte)" }, message);
    }
}
