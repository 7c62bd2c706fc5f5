/*
 * Each test drives a client library or service the start-up registers against something real and
 * local. The mail test uses an SMTP listener from Listeners, the news test an ASP.NET app on a
 * free port, and the cleaner and internal mail tests a temporary PostgreSQL database from
 * Listeners.TestDatabase. Settings come from in-memory configuration. The internal mail tests
 * share the Manager helper, which binds a MailManager to one user on the shared database. Sending
 * as one user and reading as another shows delivery, visibility and signature checks.
 */
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.MailManager;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.MailService.Client;
using Allabex.MailService.Common;
using Allabex.MailService.Common.Enums;
using Allabex.NewsService.Client;
using Allabex.NewsService.Common.Models;
using Allabex.SafeListFilter;
using Allabex.SafeListFilter.Configuration;
using Allabex.SysTableCleaner;
using Allabex.Telemetry;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Services.StampGenerator;
using Allabex.WorkScheduler.Scheduler;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using OpenTelemetry.Trace;
using Xunit;

namespace Allabex.WebNext.Startup.Tests;

/// <summary>
/// Jobs of the client libraries the start-up registers: outside mail over SMTP, news over HTTP,
/// the safe list of proxies, telemetry, the system-table cleaner; and the internal mail of
/// MailManager.
/// </summary>
public class ClientsTests
{
    /// <summary>
    /// Builds configuration only from the pairs given; with none it is empty, which is how the
    /// clients are shown staying unregistered.
    /// </summary>
    private static IConfiguration Config(params (string Key, string Value)[] values) =>
        new ConfigurationBuilder().AddInMemoryCollection(values.Select(v => new KeyValuePair<string, string>(v.Key, v.Value))).Build();

    /// <summary>
    /// TrimEnd drops a trailing slash so each Parent steps up exactly one folder; five steps from
    /// the output folder reach the repository root.
    /// </summary>
    private static string RepoFile(string path) =>
        Path.Combine(new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent!.Parent!.Parent!.Parent!.Parent!.FullName, path);

    [Fact]
    public async Task MailLeavesThroughTheSmtpServerOfTheSettings()
    {
        // The second value is awaited later and yields the raw data the listener received.
        var (port, message) = Listeners.StartSmtp();
        var client = new ServiceCollection().AddLogging().AddHttpMailServiceClient(Config(("MailService:Host", "127.0.0.1"),
            ("MailService:Port", port.ToString()), ("MailService:SecureSocketOptions", "None"), ("MailService:From", "robot@test.local")))
            .BuildServiceProvider().GetRequiredService<IMailServiceClient>();

        // A recipient with only an internal Uid and no outside address is expected to make the
        // send throw InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() => client.SendMailAsync(new MailData { SendTo = { new MailUserInfoDto { Uid = 7 } } }));
        // This send mixes an outside address with a Uid-only recipient and attaches a file; the
        // checks below look only for the outside address, subject and attachment name.
        await client.SendMailAsync(new MailData
        {
            Theme = "Report", TextBody = "ready", Sender = new MailUserInfoDto { DisplayName = "Ivanov" },
            SendTo = { new MailUserInfoDto { ExternalMailAddress = "boss@test.local" }, new MailUserInfoDto { Uid = 7 } },
            AttachedFiles = { new MailAttachedFileInfoDto { Name = "a.txt", Data = Encoding.UTF8.GetBytes("x") } }
        });

        var data = await message;
        Assert.Contains("To: boss@test.local", data);
        Assert.Contains("Subject: Report", data);
        Assert.Contains("a.txt", data);
    }

    [Fact]
    public async Task NewsComeFromTheNewsServiceAndClientsWithoutServerAreOff()
    {
        // With neither NewsService:Url nor a mail host set, both registrations add nothing, so the
        // collection stays empty.
        Assert.Empty(new ServiceCollection().AddHttpNewsServiceClient(Config()).AddHttpMailServiceClient(Config()));

        // Port 0 lets the system pick a port; the real address is read back through
        // IServerAddressesFeature, and "/news" is appended as the client's base path.
        await using var service = WebApplication.CreateBuilder(new[] { "--urls=http://127.0.0.1:0" }).Build();
        service.MapGet("/news/api/events", () => new[] { new EventsModel { Id = 1, Name = "Works", Priority = true } });
        // The event's name echoes the profile from the path, so the client's use of the profile
        // shows in the result.
        service.MapGet("/news/api/events/{profile}", (string profile) => new[] { new UserEventsModel { Id = 2, Name = profile, ReadDate = new DateTime(2024, 1, 2) } });
        await service.StartAsync();
        var client = new ServiceCollection().AddHttpNewsServiceClient(Config(("NewsService:Url", service.Services.GetRequiredService<Microsoft.AspNetCore.Hosting.Server.IServer>().Features.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>()!.Addresses.First() + "/news")))
            .BuildServiceProvider().GetRequiredService<INewsServiceClient>();

        Assert.Equal(("Works", true), (await client.GetNonAuthNewsAsync()).Select(e => (e.Name, e.Priority)).Single());
        Assert.Equal(("main", new DateTime(2024, 1, 2)), (await client.GetNewsAsync("main")).Select(e => (e.Name, e.ReadDate.Value)).Single());
        await service.StopAsync();
    }

    [Theory]
    [InlineData("10.0.0.5", "203.0.113.7, 10.0.0.9", "203.0.113.7", false)]
    [InlineData("198.51.100.1", "203.0.113.7", "198.51.100.1", true)]
    [InlineData("::ffff:10.0.0.5", "", "::ffff:10.0.0.5", false)]
    public void ClientAddressIsTakenOnlyFromTrustedProxies(string remote, string forwarded, string expected, bool fake)
    {
        // The safe list mixes a CIDR range and a dash-separated range.
        var service = new SafeListService(Options.Create(new SafeListSettings { SafeList = { "10.0.0.0/8", "192.168.1.1-192.168.1.9" } }));

        Assert.Equal((expected, fake), (service.GetRemoteIpAddress(remote, forwarded, out var isFake), isFake));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TelemetryTracesTheApplicationOnlyWhenEnabled(bool enabled)
    {
        // When disabled, no TracerProvider is registered, yet a Tracer still resolves; its spans
        // just do not record.
        using var sp = new ServiceCollection().AddTelemetry(Config(("Telemetry:Enabled", enabled.ToString())), "revizor", "1.0").BuildServiceProvider();

        Assert.Equal(enabled, sp.GetService<TracerProvider>() != null);
        using var span = sp.GetRequiredService<Tracer>().StartActiveSpan("load");
        Assert.Equal(enabled, span.IsRecording);
    }

    [Fact]
    public async Task SysCleanerDeletesOldRowsOnItsSchedule()
    {
        // One row is 40 days old and one is current; with KeepDays 30, only the old row should go.
        using var db = new Listeners.TestDatabase("create schema dbo; create table dbo.sys_log (id int, log_date timestamp); " +
                                                  "insert into dbo.sys_log values (1, now() - interval '40 days'), (2, now())");
        var sp = new ServiceCollection().AddLogging().AddScoped<ISchedulerService, DailySchedulerService>().BuildServiceProvider();
        var settings = new SysCleanerSettings
        {
            Enabled = true, ConnectionString = db.Builder.ConnectionString, Schedule = { Interval = 1 },
            Tables = { new SysTableSettings { Table = "dbo.sys_log", DateColumn = "log_date", KeepDays = 30 } }
        };
        using var cleaner = new SysCleanerService(Options.Create(settings), sp.GetRequiredService<IServiceScopeFactory>(), NullLogger<SysCleanerService>.Instance);

        await cleaner.StartAsync(default);
        // Polls every 100 ms, up to 300 times (about 30 seconds), until one row remains; the
        // cleaner is stopped either way.
        for (var i = 0; i < 300 && Convert.ToInt64(db.Scalar("select count(*) from dbo.sys_log")) > 1; i++)
            await Task.Delay(100);
        await cleaner.StopAsync(default);

        // The surviving row must be the current one.
        Assert.Equal(2, db.Scalar("select id from dbo.sys_log"));
    }

    /// <summary>
    /// Carries only the session handed to MailManager; the HTTP context and source document stay
    /// unset.
    /// </summary>
    private class Accessor : IUserSessionAccessor
    {
        public UserSession UserSession { get; set; }
        public HttpContext HttpContext { get; set; }
        public string SourceDocument { get; set; }
    }

    /// <summary>
    /// Resets the application context and builds a PostgreSQL session for the given user id on the
    /// test database. UserId is set on the connection settings so the mail procedures act as that
    /// user. Each adapter is made from a factory over the same DbAccessProvider, and the second
    /// MailManager argument is null.
    /// </summary>
    private static MailManager Manager(Listeners.TestDatabase db, int id, string name)
    {
        WebApplicationContext.Current = new WebApplicationContext();
        var provider = new DbAccessProvider();
        IProxy<T> Proxy<T>(Func<IAdapterContext, T> make) => new AdapterProxy<T>(() => make(new AdapterContext(null, provider)));
        var session = new UserSession { ClientId = "c" + id, Id = id, Name = name, ConnectionSettings = provider.ResolveDbAccess(DataSourceTypes.PostgreSql).BuildConnectionSettings(db.Builder.ConnectionString) };
        session.ConnectionSettings.UserId = id;
        session.SetMainDataSource();
        return new MailManager(Proxy(c => new SettingsAdapter(c)), null, new Accessor { UserSession = session }, NullLoggerFactory.Instance, new DefaultStampGenerator(),
            Proxy(c => new MailGroupAdapter(c)), Proxy(c => new MailDbInfoAdapter(c)), Proxy(c => new MailListAdapter(c)), Proxy(c => new MailEditAdapter(c)));
    }

    [Fact]
    public async Task InternalMailReachesItsRecipientOnly()
    {
        using var db = new Listeners.TestDatabase(File.ReadAllText(RepoFile("087_AllabexCore/sql/mail.sql")));
        MailManager Manager(int id, string name) => ClientsTests.Manager(db, id, name);

        // User 1 sends to user 2 only; the attachment list is empty.
        await Manager(1, "Ivanov").SendMailAsync("-1", "Plan", "Text", "1", Array.Empty<string>(), null, new[] { 2 }, "Petrov");

        var recipient = Manager(2, "Petrov");
        // The recipient's inbox must hold exactly this one message.
        var mail = Assert.Single((await recipient.LoadDataAsync()).Mgo.Messages);
        Assert.Equal(("Plan", MailState.Important, "Ivanov"), (mail.Theme, mail.State, mail.Sender.DisplayName));
        // Selecting the message marks it read, so the unread inbox count falls to 0.
        var selected = await recipient.MailSelectedAsync(mail.ID, "1", false);
        Assert.Equal((0, "Text"), (selected.MailBox.NotReadInbox, selected.MailData.TextBody));
        // A user who is neither sender nor recipient gets null for the same message id.
        Assert.Null(await Manager(3, "Sidorov").GetMailDataAsync(mail.ID));
    }

    // The signature sent with a message is checked when the recipient opens it: against the message as stored.
    [Fact]
    public async Task SignedMailIsCheckedAgainstTheStoredMessage()
    {
        using var db = new Listeners.TestDatabase(File.ReadAllText(RepoFile("087_AllabexCore/sql/mail.sql")));
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "act");
        // The signature fields travel with the message and its attached temporary file.
        await Manager(db, 1, "Ivanov").SendMailAsync("-1", "Act", "Text", "1", new[] { file }, null, new[] { 2 }, "Petrov",
            signInfo: new Allabex.WebNext.Core.Dto.MailSignInfo { Signature = "c2ln", Serial = "01", NotBefore = "2024-01-01", NotAfter = "2025-01-01" });
        var recipient = Manager(db, 2, "Petrov");
        var id = (await recipient.LoadDataAsync()).Mgo.Messages.Single().ID;

        Assert.Equal(MailSignStatus.IsCorrect, (await recipient.GetMailDataAsync(id)).SignMailInfo.SignStatus);
        // Overwrites every stored body directly in the table, bypassing the manager; the next read
        // must then report the signature as not correct.
        db.Scalar("update dbo.mail_messages set body = 'Changed'");
        Assert.Equal(MailSignStatus.IsNotCorrect, (await recipient.GetMailDataAsync(id)).SignMailInfo.SignStatus);
    }
}
