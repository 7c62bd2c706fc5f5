/*
 * Exercises the IDM service through the shared IdmFixture. Pool events go in through
 * f.ProcessAsync, which yields a (status, error) pair. Their effects are read back from f.Id, from
 * the database through f.Db and from the mails captured by f.Smtp. One fixture instance serves all
 * tests of the class, so tests that create accounts use logins of their own and pick their entries
 * out of shared collections by login. The expired password test runs its tracker in a second
 * service provider built from f.Config, with the host's already started IIdmService registered
 * into it. The other tests call the mail, password and conversion helpers directly.
 */
using System.Net;
using Allabex.AuthenticationService.Common.Enums;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IDM;
using Allabex.IDM.Adapters;
using Allabex.IDM.Configuration;
using Allabex.IDM.Exceptions;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Model;
using PasswordGenerator = Allabex.IDM.Model.PasswordGenerator;
using Allabex.IDM.Models.Entities;
using Allabex.IDM.Services;
using Allabex.IDM.Services.HostedServices;
using Allabex.IDM.Utils;
using Allabex.Scim.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using MimeKit;
using Xunit;

namespace Allabex.Services.Tests;

public class IdmTests(IdmFixture f) : IClassFixture<IdmFixture>
{
    [Fact]
    public async Task PoolEventCreatesTheAccountAndMailsTheInvitation()
    {
        // A 200 status with a null error is the success pair; the email argument becomes the
        // recipient of the invitation checked below.
        Assert.Equal((200, null), await f.ProcessAsync("create_user", "ivanov", email: "ivanov@example.org"));
        Assert.Equal("Иванов", f.Id.Users["ivanov"].LastName);
        // The link hash that the event stored for this login; the mail must carry this exact
        // value.
        var hash = (string)f.Db.Exec("select hash from dbo.idm_temp_links where login = 'ivanov'");
        // The listener keeps raw message text, so each message is parsed with MimeKit. Single
        // selects by recipient because the queue is shared with other tests; a second mail to the
        // same address would make it fail.
        var mail = f.Smtp.Messages.Select(m => MimeMessage.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(m))))
            .Single(m => m.To.ToString() == "ivanov@example.org");
        Assert.Equal(MailBodyGenerator.SET_PASSWORD_MAIL_SUBJECT, mail.Subject);
        // The link carries the hash URL-encoded, so the expected text is encoded the same way;
        // comparing the raw hash would miss any characters that encoding changes.
        Assert.Contains("http://app.local/Account/SetPassword/" + WebUtility.UrlEncode(hash), mail.HtmlBody);
        // The IdSync and TempLinkCleaner workers report once they have seen the service started.
        var health = f.App.Services.GetRequiredService<HealthCheckService>();
        // Polls at most 300 times at 100 ms, about 30 seconds, until the combined health turns
        // Healthy. The check is repeated after the loop so that a timeout fails with the real
        // status.
        for (var i = 0; i < 300 && (await health.CheckHealthAsync()).Status != HealthStatus.Healthy; i++)
            await Task.Delay(100);
        Assert.Equal(HealthStatus.Healthy, (await health.CheckHealthAsync()).Status);
    }

    /// <summary>
    /// Every row expects status 503 with its own message: an unknown event name, a null service
    /// address, and an empty address with a create_user for a login that already exists.
    /// </summary>
    [Theory]
    [InlineData("rename_all", "", "Неизвестное событие: 'rename_all'.")]
    [InlineData("create_user", null, "Не указан адрес сервиса.")]
    [InlineData("create_user", "", "Пользователь уже существует")]
    public async Task PoolEventsThatCannotBeDoneGetAnErrorStatus(string events, string url, string error)
    {
        // TryAdd rather than Add, because the shared fixture keeps this user from the previous
        // theory row and a second Add would throw.
        f.Id.Users.TryAdd("busy", new Allabex.AuthenticationService.Common.Models.User("busy"));
        // The third argument is the service address; null triggers the missing-address message,
        // and "" lets create_user reach the duplicate check.
        Assert.Equal((503, error), await f.ProcessAsync(events, "busy", url));
    }

    [Fact]
    public async Task PoolEventsUpdateBlockAndUnblockTheAccount()
    {
        // The create result is not asserted here; the later events only need the account to exist.
        await f.ProcessAsync("create_user", "kozlov");
        Assert.Equal((200, null), await f.ProcessAsync("update_user", "kozlov"));
        Assert.Equal((200, null), await f.ProcessAsync("block_user", "kozlov"));
        Assert.Equal((200, null), await f.ProcessAsync("unblock_user", "kozlov"));

        // Single fails if more than one recorded update names this login, so the update event must
        // produce exactly one record for it.
        var update = f.Id.Updates.Single(u => u.Users.Any(x => x.UserName == "kozlov"));
        Assert.Equal((UpdateType.UserData, "Иванов"), (update.UpdateType, update.Users.Single().LastName));
        // The blocks for this login in recorded order: the block event records true, then the
        // unblock event records false.
        Assert.Equal([true, false], f.Id.Blocks.Where(b => b.UserNames.Contains("kozlov")).Select(b => b.Blocked));
    }

    [Fact]
    public async Task GetStatusCountsThePoolEvents()
    {
        // Processes an event for a login that does not exist before reading the status. The JSON
        // is only checked to contain initialized true and an error key.
        await f.ProcessAsync("delete_user", "nobody");
        var json = await new HttpClient().GetStringAsync(f.Url + "/IDM/GetStatus");
        Assert.Contains("\"initialized\":true", json);
        Assert.Contains("\"error\":", json);
    }

    [Fact]
    public async Task ExpiredPasswordTrackerSendsTheUsersWithOldPasswords()
    {
        // Sets the password lifetime to 90 days and inserts two users. One password is 100 days
        // old, and 100 > 90 makes it expired. The other was set now, so it is 0 days old and stays
        // out of the report.
        f.Db.Exec("insert into dbo.obj_values values ('IDM_PWD_LIFETIME', 'INT_VALUE', null, '90');" +
                  "insert into dbo.idm_users values ('petrov', 'Петров', 'p@example.org', now() - interval '100 days'), ('fresh', '', '', now())");
        // The tracker skips a run while the IDM service is not started, so it joins the host's started one.
        var idm = f.App.Services.GetRequiredService<IIdmService>();
        // Waits up to about 30 seconds for the host's service to be initialized before the tracker
        // is given it.
        for (var i = 0; i < 300 && !idm.Initialized; i++)
            await Task.Delay(100);
        // The report time below is the current minute. Past second 45 the test first waits 16
        // seconds so that the minute does not roll over before the tracker checks it. For example,
        // at 12:00:50 it waits until 12:01:06, which leaves "12:01" valid for about 54 seconds.
        if (DateTime.Now.Second > 45)
            await Task.Delay(16000);
        // The second in-memory source is added later, so its ExpiredPasswordReportTime overrides
        // any value in f.Config.
        var services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(f.Config)
            .AddInMemoryCollection(new Dictionary<string, string> { ["IdmService:ExpiredPasswordReportTime"] = DateTime.Now.ToString("HH:mm") }).Build());
        // The host's IIdmService is registered after AddIdmService. For a single resolution the
        // last registration wins, so the tracker gets the started instance.
        services.AddIdmService().AddSingleton(idm);
        using var provider = services.BuildServiceProvider();
        var tracker = provider.GetServices<IHostedService>().OfType<ExpiredPasswordTrackerHostedService>().Single();
        // Resolved from the same provider as the tracker, so it is the instance the tracker
        // updates.
        var health = provider.GetRequiredService<ExpiredPasswordTrackerHealthCheck>();
        await tracker.StartAsync(default);
        for (var i = 0; i < 300 && health.HealthStatus != HealthStatus.Healthy; i++)
            await Task.Delay(100);
        // Stops the tracker once health is Healthy or the 30-second poll has timed out; the
        // assertions follow either way.
        await tracker.StopAsync(default);
        // Single requires exactly one password-change update in the shared f.Id.Updates; it must
        // name only the user whose password has expired.
        var update = f.Id.Updates.Single(u => u.UpdateType == UpdateType.PasswordChange);
        Assert.Equal(["petrov"], update.Users.Select(u => u.UserName));
    }

    [Fact]
    public async Task StartWithAnUnreachableDatabaseReportsUnhealthy()
    {
        // Settings is changed to the database host at port 1, where no server is expected, so
        // every connection attempt fails.
        var settings = f.Db.Settings;
        settings.Server = Pg.Host + ":1";
        // Built by hand with the unreachable settings so that the host's own service is left
        // untouched.
        var service = new IdmService(f.App.Services.GetRequiredService<IConfiguration>(), new SqlClientSettings(settings),
            new IdmAdapter(new DbAccessProvider()), f.App.Services.GetRequiredService<IAuthenticationProvider>(), NullLogger<IdmService>.Instance);
        var health = new IdmServiceHealthCheck();
        using var cts = new CancellationTokenSource();
        // Started without awaiting; the run keeps going until the token is cancelled.
        var run = service.StartAsync(health, cts.Token);
        // Waits until the health object reports its mail connection check. By that point the
        // database failure is expected to be recorded.
        for (var i = 0; i < 300 && !health.MailConnectionCheck; i++)
            await Task.Delay(100);
        cts.Cancel();
        // ThrowsAnyAsync also accepts subclasses such as TaskCanceledException.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => run);
        var result = await health.CheckHealthAsync(null, default);
        // Carriage returns are removed so the expected message matches whatever newline style the
        // description uses.
        Assert.Equal("Не удалось соединиться с БД IDM: \n\n", result.Description.Replace("\r", ""));
        Assert.False(service.Initialized);
    }

    [Theory]
    [InlineData("wrong", "NewPassword1", false, null)]
    [InlineData("Secret123", "short", false, "Пароль короче 8 символов")]
    [InlineData("Secret123", "NewPassword1", true, null)]
    public async Task ChangePasswordActsAsTheUser(string oldPassword, string newPassword, bool success, string policy)
    {
        f.Id.Passwords["sidorov"] = "Secret123";
        var provider = f.App.Services.GetRequiredService<IAuthenticationProvider>();
        // Called with a token for the user, so the change is made as that user; the results are
        // checked field by field below.
        var result = await provider.ChangePasswordAsync(f.Id.Token("sidorov"), "sidorov", oldPassword, newPassword, default);
        Assert.Equal(success, result.IsSuccess);
        // OldPasswordCorrect is true in both rows that give the right old password, including the
        // one rejected by policy.
        Assert.Equal(oldPassword == "Secret123", result.OldPasswordCorrect);
        // The ?. yields null when no policy result is returned, which both rows other than the
        // short password expect.
        Assert.Equal(policy, result.PasswordPoliciesCheckResult?.ErrorMessage);
    }

    [Fact]
    public async Task DeletingAnUnknownAccountFails()
    {
        var provider = f.App.Services.GetRequiredService<IAuthenticationProvider>();
        // Deleting a login that f.Id does not know throws IdmException rather than returning a
        // failure.
        var ex = await Assert.ThrowsAsync<IdmException>(() => provider.DeleteUserAsync("nobody"));
        Assert.Equal("Не удалось найти пользователя в KSID", ex.Message);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task MailClientChecksTheSmtpServer(bool listening)
    {
        // Plain text without TLS, because the listener does not speak TLS; port 1 is used when
        // nothing should answer.
        var settings = new MailSettings { Host = "127.0.0.1", Port = listening ? f.Smtp.Port : 1, SecureSocketOptions = MailKit.Security.SecureSocketOptions.None };
        Assert.Equal(listening, await new MailClient(settings, NullLogger<IdmService>.Instance).CheckConnection(5000));
    }

    [Theory]
    [InlineData(null, "http://app/Account/Recovery/")]
    [InlineData("/recover", "http://app/recover")]
    public void RestoreMailLinksToANewEmailRequest(string recoveryEndpoint, string link)
    {
        // A null endpoint gives the Account/Recovery/ path under the base address. A rooted
        // "/recover" is joined to a base that ends in a slash without doubling the slash.
        var (body, contentId) = MailBodyGenerator.GetRestoreMailBody("Иван", "ivanov", "i@example.org", "http://app/reset/1", "http://app/", "web", recoveryEndpoint, "24 ч.");
        Assert.Contains($"href=\"{link}", body);
        // The body refers to its embedded content through the cid: scheme with the returned
        // content id.
        Assert.Contains("cid:" + contentId, body);
        Assert.Contains("http://app/reset/1", body);
    }

    [Fact]
    public void GeneratedPasswordsMeetTheSettings()
    {
        var settings = new PasswordGeneratorSettings { IncludeSpecial = true, LengthOfPassword = 12 };
        for (var i = 0; i < 20; i++)
        {
            // Repeated 20 times because the words are random; each must have the set length and
            // pass WordIsValid.
            var password = settings.GenerateRandomWord();
            Assert.Equal(12, password.Length);
            // The password is passed as the assertion message, so a failure shows the offending
            // word.
            Assert.True(PasswordGenerator.WordIsValid(true, true, true, true, false, null, password), password);
        }
        // The link hash for a login is expected to be exactly 44 characters long.
        Assert.Equal(44, IdmUtils.GenerateHashLink("Ivanov").Length);
    }

    [Theory]
    [InlineData(false, 8, "Необходимо выбрать хотя бы одну категорию символов для формирования")]
    [InlineData(true, 2, "Не возможно гарантировать включение всех типов сиволов, при длине 3")]
    public void GeneratorRefusesWhatItCannotGuarantee(bool letters, int length, string error)
    {
        // Both rows expect a plain Exception with an exact message: the first when all three
        // categories are off, the second when they are on at length 2.
        var ex = Assert.Throws<Exception>(() => PasswordGenerator.GenerateRandomWord(letters, letters, letters, false, false, length));
        Assert.Equal(error, ex.Message);
    }

    [Fact]
    public void IdmUserConvertsForTheIdentityServiceAndScim()
    {
        // Old and new login, lock flag and mask differ on purpose, so each conversion shows which
        // field it takes.
        var user = new IdmUser { Login = "old", LoginNew = "new", Surname = "Иванов", IsLocked = true, MaskEntry = 3, Email = "i@example.org",
            Groups = [new Group { Code = "USERS", Name = "Пользователи" }] };
        var ksId = user.ToKsIdUser();
        // Locked becomes States.Locked, and MaskEntry 3 is expected to map to Password |
        // Certificate.
        Assert.Equal((States.Locked, UserMaskEntry.Password | UserMaskEntry.Certificate, "Иванов"), (ksId.State, ksId.Properties.UserMaskEntry, ksId.LastName));
        var dto = user.ToDto(7);
        // The DTO takes Id from the old login and UserName from the new one; Active is false
        // because the user is locked; the group code becomes the group value; 7 is passed through
        // as ApplicationId.
        Assert.Equal(("old", "new", false, "USERS", 7), (dto.Id, dto.UserName, dto.Active, dto.Groups.Single().Value, dto.ApplicationId));
        Assert.Equal("i@example.org", dto.Emails.Single().Value);
        // The SCIM form takes the new login.
        Assert.Equal("new", user.ToScim().Login);
    }
}
