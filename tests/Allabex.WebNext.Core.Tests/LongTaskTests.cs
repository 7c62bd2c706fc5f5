/*
 * The tests run long tasks through the LongTaskController or the runner itself, both resolved from
 * a TestEnvironment container. Task entries are kept per client id in ISessionStorage. The
 * controller's Start returns an id, and Polling and Cancel use that id to read or stop the entry.
 * Finish is awaited by polling against a 30-second deadline, not by waiting on the task.
 */
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers.Core;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.ServicesLong;
using Autofac;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Job: long tasks run in the background; the client polls ~/LongTask for their state or cancels
/// them.
/// </summary>
public class LongTaskTests
{
    /// <summary>
    /// The HttpContext is signed in as clientId. Storage and runner come from the container, so
    /// several controllers over one container see the same entries.
    /// </summary>
    private static LongTaskController CreateController(IContainer container, string clientId) =>
        new(container.Resolve<ISessionStorage>(), container.Resolve<ILongTaskRunner>(), container.Resolve<ILoggerFactory>(), new TestUserSessionAccessor())
        {
            ControllerContext = new ControllerContext { HttpContext = TestUserSessionAccessor.SignedIn(clientId) }
        };

    /// <summary>
    /// The runner is a single instance, so every resolution from this container gets the same
    /// runner.
    /// </summary>
    private static IContainer BuildContainer(TestEnvironment env) =>
        env.BuildContainer(b => b.RegisterType<LongTaskRunner>().As<ILongTaskRunner>().SingleInstance());

    [Fact]
    public async Task PolledTaskGivesItsResultOnceWhenFinished()
    {
        using var env = new TestEnvironment();
        using var container = BuildContainer(env);
        var controller = CreateController(container, "client1");
        // The task stays unfinished until SetResult, so the first poll reliably sees Completed
        // false.
        var release = new TaskCompletionSource<int>();

        var started = await controller.Start(_ => release.Task, true, "report");
        Assert.False((await controller.Polling(new IdStringRequestDto { id = started.Id })).Value.Completed);

        release.SetResult(42);
        LongTaskInfo polled;
        // Polls every 50 ms until completed or until 30 seconds pass; the assertion below then
        // shows which came first.
        var deadline = DateTime.UtcNow.AddSeconds(30);
        do
        {
            await Task.Delay(50);
            polled = (await controller.Polling(new IdStringRequestDto { id = started.Id })).Value;
        } while (!polled.Completed && DateTime.UtcNow < deadline);

        Assert.True(polled.Completed);
        // Converted with Convert.ToInt64, so the check holds whatever numeric type the stored
        // result comes back as.
        Assert.Equal(42L, Convert.ToInt64(polled.Result));
        // The finished entry is handed out once; the next poll knows nothing of it.
        Assert.False((await controller.Polling(new IdStringRequestDto { id = started.Id })).Value.Completed);
    }

    [Fact]
    public async Task CancelStopsTheRunningTask()
    {
        using var env = new TestEnvironment();
        using var container = BuildContainer(env);
        var controller = CreateController(container, "client1");
        var cancelled = new TaskCompletionSource();

        // The task completes cancelled when its token fires, then waits on that token
        // indefinitely, so only cancellation ends it.
        var started = await controller.Start<int>(async token =>
        {
            await using var registration = token.Register(() => cancelled.SetResult());
            await Task.Delay(Timeout.Infinite, token);
            return 0;
        }, true, null);
        var answer = (await controller.Cancel(new IdStringRequestDto { id = started.Id })).Value;

        Assert.True(answer.Canceled);
        // Waiting on cancelled proves the token reached the running task, not just that the reply
        // said Canceled.
        await cancelled.Task.WaitAsync(TimeSpan.FromSeconds(30));
        // After cancellation the entry for client1 is gone from session storage.
        Assert.Null(await container.Resolve<ISessionStorage>().GetAsync<LongTaskInfo>("client1", started.Id));
    }

    [Fact]
    public async Task FailedTaskReportsSoftErrorToUser()
    {
        using var env = new TestEnvironment();
        using var container = BuildContainer(env);
        var runner = container.Resolve<ILongTaskRunner>();

        // Execute returns the info at once; ErrorInfo is filled once the delegate has thrown, and
        // polling every 20 ms waits for it.
        var info = runner.Execute((_, _) => throw new SoftException("Нет данных", "Выберите период"), "export", true);
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (info.ErrorInfo == null && DateTime.UtcNow < deadline)
            await Task.Delay(20);

        Assert.Equal("Нет данных", info.ErrorInfo.Text);
        Assert.Equal("Выберите период", info.ErrorInfo.Recommendations);
        // A SoftException is reported as a client error, carrying its text and its
        // recommendations.
        Assert.True(info.ErrorInfo.isClient);
    }
}
