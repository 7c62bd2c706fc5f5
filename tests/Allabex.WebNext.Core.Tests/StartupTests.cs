/*
 * Three startup concerns are checked. The notifications controller returns only active
 * notifications. The shared background-task registry lets only the owning client abort a task. The
 * OpenID sign-in middleware is added only when an authority is configured. BackgroundTaskProvider
 * is static and shared, so the test registers its task in a try and always unregisters it in
 * finally, keeping it out of other tests. The last-entry notification with a default time and the
 * password notification with no day count are the inactive ones.
 */
using Allabex.Core.Notifications;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Models.BackgroundTask;
using Allabex.WebNext.Core.WebStartup;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// Jobs: startup notifications, background task abort, sign-in set-up of the host.
/// </summary>
public class StartupTests
{
    [Fact]
    public async Task StartupNotificationsShowOnlyActiveOnes()
    {
        var notifications = new NotificationsCollection(new IStartupNotification[]
        {
            new UserLastEntryNotification(new DateTime(2024, 3, 1, 9, 30, 0)),
            new UserLastEntryNotification(default),
            new ChangePasswordNotification("https://127.0.0.1/idm", 3),
            new ChangePasswordNotification("https://127.0.0.1/idm", null)
        });
        var controller = new StartupNotificationsController(NullLoggerFactory.Instance, new TestUserSessionAccessor(), notifications);

        // The controller answers with OkObjectResult holding a plain List of the shown
        // notifications.
        var shown = Assert.IsType<List<IStartupNotification>>(Assert.IsType<OkObjectResult>(await controller.IndexAsync()).Value);

        Assert.Equal(new[] { "UserLastEntry", "ChangePassword" }, shown.Select(n => n.Type));
        // The last-entry time is shown as day.month.year hours:minutes:seconds.
        Assert.Contains("01.03.2024 09:30:00", shown[0].Message);
    }

    /// <summary>
    /// Records only whether Abort was called, so the test can check it without a real task.
    /// </summary>
    private class RecordingTask : BackgroundTask
    {
        public bool Aborted { get; private set; }
        public RecordingTask(UserSession userSession) : base(NullLogger.Instance, userSession) { }
        public override Task Start(CancellationToken cancellationToken) => Task.CompletedTask;
        public override Task Abort(CancellationToken cancellationToken) { Aborted = true; return Task.CompletedTask; }
    }

    [Fact]
    public void BackgroundTaskIsAbortedOnlyByItsOwnClient()
    {
        var task = new RecordingTask(new UserSession { ClientId = "owner" });
        BackgroundTaskProvider.RegisterBackgroundTask(task);
        try
        {
            ActionResult<BackgroundTaskAbortResponseDto> Abort(string clientId) =>
                new BackgroundTaskController(NullLoggerFactory.Instance, new TestUserSessionAccessor { UserSession = new UserSession { ClientId = clientId } })
                    .AbortBackgroundTask(task.SessionId, CancellationToken.None);

            // Another client's request still reports success, yet the task is not aborted.
            Assert.True(Abort("stranger").Value.success);
            Assert.False(task.Aborted);
            Abort("owner");
            Assert.True(task.Aborted);
        }
        finally
        {
            BackgroundTaskProvider.UnregisterBackgroundTask(task);
        }
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("https://127.0.0.1/idp", true)]
    public async Task SignInMiddlewareIsAddedOnlyWithOpenIdAuthority(string authority, bool expected)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Authentication:OpenIdConnect:Authority"] = authority,
            ["Authentication:OpenIdConnect:ClientId"] = "webnext"
        });
        // Authentication services must be added to the builder before Build; TryAddAuth then
        // decides on the built app.
        var openId = new OpenIdInitializer(builder.Configuration);
        openId.AddAuthenticationAndAuthorization(builder.Services);
        await using var app = builder.Build();

#pragma warning disable CS0618
        // CS0618 is the obsolete-member warning; it is silenced only around this call.
        Assert.Equal(expected, openId.TryAddAuth(app));
#pragma warning restore CS0618
    }
}
