/*
 * Brings up and tears down everything the reports tests run against. StartAsync creates a uniquely
 * named PostgreSQL database and loads the part's SQL schemas. It points PathProvider at a temp
 * folder, starts the print service app, then the web app built by ReportsAppBuilder with that
 * service's URL, and registers a signed-in session. FolderImagesListProvider serves upload
 * downloads from the storage folder the print service writes to. DisposeAsync stops both apps
 * before dropping every scratch database and deleting the folder.
 */
using System.Security.Claims;
using Allabex.Core.Data;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.ImageListProviders;
using Allabex.DbClient;
using Allabex.Reports.Client;
using Allabex.WCF.UploadService.Common;
using Autofac;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Npgsql;

// Each host sets the process-wide ApplicationContext.Current, Serilog's Log.Logger and BaseServiceContext.WebRootPath.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// The web host as 084's Program joins the reports module (ReportStartup, then the module made
/// without a flag), with the print task service's address given ("Print:Url").
/// </summary>
public class ReportsAppBuilder : WebAppBuilder
{
    /// <summary>
    /// Base services come first, then the reports services and hibernation settings read from the
    /// same configuration. IImagesListProvider is added last, so it is the one resolved if an
    /// earlier registration exists.
    /// </summary>
    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);
        ReportStartup.ConfigureServices(services, configuration);
        ReportStartup.InitHibernation(configuration);
        services.AddSingleton<IImagesListProvider>(new FolderImagesListProvider(configuration["Storage"]!));
    }

    protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        base.ConfigureContainer(context, builder);
        builder.RegisterModule<WebReportsModule>();
    }
}

/// <summary>
/// The upload storage as a folder: "UPLOAD\..." paths are files under it.
/// </summary>
public class FolderImagesListProvider(string root) : IImagesListProvider
{
    /// <summary>
    /// A path such as "UPLOAD\2024\act.pdf" becomes root/UPLOAD/2024/act.pdf. A missing file makes
    /// File.OpenRead throw at once, and the returned stream belongs to the caller.
    /// </summary>
    public Task<Tuple<Stream, TransferFileInfo>> DownloadFileAsync(string relFilePath, bool isCalcCheckSum = false, bool supressError = false, CancellationToken cancellationToken = default)
    {
        var file = Path.Combine(root, relFilePath.Replace('\\', '/'));
        return Task.FromResult(Tuple.Create<Stream, TransferFileInfo>(File.OpenRead(file), new TransferFileInfo { FileName = Path.GetFileName(file) }));
    }
}

/// <summary>
/// A scratch PostgreSQL database with the print templates schema, the print task service stand-in on
/// 127.0.0.1, its storage and report folders, and the web host with a client signed in as user 7.
/// </summary>
public sealed class ReportsHost : IAsyncDisposable
{
    /// <summary>
    /// Server, user and password come from PGHOST, PGUSER and PGPASSWORD, with local fallbacks.
    /// </summary>
    private static readonly string Host = Env("PGHOST", "127.0.0.1"), User = Env("PGUSER", "postgres"), Password = Env("PGPASSWORD", "postgres");
    /// <summary>
    /// Holds no Database key; each use appends one, with "postgres" for create and drop, since a
    /// database cannot be created or dropped while connected to it.
    /// </summary>
    private static readonly string Server = $"Host={Host};Username={User};Password={Password}";
    /// <summary>
    /// The "N" format gives 32 hex digits, so the name stays a plain identifier usable unquoted in
    /// create and drop statements.
    /// </summary>
    private readonly string m_db = "reports_test_" + Guid.NewGuid().ToString("N");
    /// <summary>
    /// Databases made by CreateOtherDatabaseAsync, which are dropped along with m_db on dispose.
    /// </summary>
    private readonly List<string> m_otherDbs = [];
    private WebApplication m_printService;

    /// <summary>
    /// Storage under this folder is passed as "--Storage" to both apps, so files the print service
    /// writes are the ones tests and FolderImagesListProvider read.
    /// </summary>
    public string Folder { get; } = Directory.CreateTempSubdirectory("reports-test-").FullName;
    public string Storage => Path.Combine(Folder, "storage");
    public WebApplication App { get; private set; }
    public HttpClient Client { get; private set; }
    public HttpClient PrintService { get; private set; }
    public UserSession Session { get; private set; }

    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    /// <summary>
    /// accessToken becomes the session DataSource's AccessToken; passing null lets a test see the
    /// print service refuse the call.
    /// </summary>
    public static async Task<ReportsHost> StartAsync(string accessToken = "token-7")
    {
        var host = new ReportsHost();
        await ExecuteAsync(Server + ";Database=postgres", $"create database {host.m_db}");
        foreach (var schema in new[] { "print_templates.sql", "reports.sql", "various_db.sql", "svod_print.sql" })
            await host.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(RepoRoot, "051_AllabexWebNextReports/sql", schema)));
        // PathProvider is static, so every host resets it for the whole process.
        PathProvider.RepGenRoot = Path.Combine(host.Folder, "RepGen");
        PathProvider.PhysicalPath = host.Folder;

        // Port 0 lets the OS pick a free port; the real address is read from Urls only after
        // StartAsync. The service reads templates from this host's database.
        host.m_printService = PrintServiceStub.PrintServiceServer.Create(["--urls", "http://127.0.0.1:0", "--Storage", host.Storage, "--ConnectionStrings:Templates", $"{Server};Database={host.m_db}"]);
        await host.m_printService.StartAsync();
        host.PrintService = new HttpClient { BaseAddress = new Uri(host.m_printService.Urls.First()) };
        // The bearer header is for the tests' own calls to the print service, such as reading task
        // status.
        host.PrintService.DefaultRequestHeaders.Authorization = new("Bearer", "test");

        // The web app must be built after the print service starts, because it needs that
        // service's real URL as Print:Url.
        host.App = BaseWebAppBuilder.CreateBuilder<ReportsAppBuilder>(["--urls", "http://127.0.0.1:0", "--Print:Url", host.m_printService.Urls.First() + "/", "--Storage", host.Storage, "--DX:EnableHibernation", "true", "--DX:HibernateTimeout", "00:05:00"]).Build();
        await host.App.StartAsync();
        host.Client = new HttpClient { BaseAddress = new Uri(host.App.Urls.First()) };
        // The same clientId keys the stored session and the cookie claim, which ties requests
        // through Client to Session.
        var clientId = Guid.NewGuid().ToString();
        var settings = new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = Host, DataBase = host.m_db, UserName = User, Password = Password };
        host.Session = new UserSession { Id = 7, ClientId = clientId, Name = "ivanov", Authorized = true, ProjectClass = new(), ConnectionSettings = settings, DataSource = new DataSource(settings) { AccessToken = accessToken } };
        host.App.Services.GetRequiredService<IUserSessionStorage>().PutOrUpdate(clientId, host.Session);
        var scheme = CookieAuthenticationDefaults.AuthenticationScheme;
        var cookie = host.App.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(scheme);
        // The cookie is made with the app's own cookie name and TicketDataFormat, so Client is
        // signed in without any login request.
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim(UserSessionAccessor.CLIENT_ID_CLAIM, clientId)], scheme));
        host.Client.DefaultRequestHeaders.Add("Cookie", $"{cookie.Cookie.Name}={cookie.TicketDataFormat.Protect(new AuthenticationTicket(principal, scheme))}");
        return host;
    }

    /// <summary>
    /// A request scope acting for the signed-in user, as a request of that user would be.
    /// </summary>
    public AsyncServiceScope UserScope()
    {
        // The scope's IUserSessionAccessor is given the session by hand, so providers resolved
        // from it act for user 7 as they would in a request.
        var scope = App.Services.CreateAsyncScope();
        scope.ServiceProvider.GetRequiredService<IUserSessionAccessor>().UserSession = Session;
        return scope;
    }

    public Task ExecuteAsync(string sql, params NpgsqlParameter[] parameters) => ExecuteAsync($"{Server};Database={m_db}", sql, parameters);

    public string PgHost => Host;

    /// <summary>
    /// One more scratch database on the same server, with the given schemas of the part, and the SQL
    /// run in it; dropped with the host.
    /// </summary>
    public async Task<string> CreateOtherDatabaseAsync(string sql, params string[] schemas)
    {
        // The name is recorded before the schemas load, so the database is dropped on dispose even
        // if loading them throws.
        var db = "reports_other_" + Guid.NewGuid().ToString("N");
        await ExecuteAsync(Server + ";Database=postgres", $"create database {db}");
        m_otherDbs.Add(db);
        foreach (var schema in schemas)
            await ExecuteAsync($"{Server};Database={db}", await File.ReadAllTextAsync(Path.Combine(RepoRoot, "051_AllabexWebNextReports/sql", schema)));
        await ExecuteAsync($"{Server};Database={db}", sql);
        return db;
    }

    /// <summary>
    /// Opens a new connection to the host database and returns the first column of the first row.
    /// </summary>
    public async Task<object> ScalarAsync(string sql, params NpgsqlParameter[] parameters)
    {
        await using var connection = new NpgsqlConnection($"{Server};Database={m_db}");
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        return await command.ExecuteScalarAsync();
    }

    private static async Task ExecuteAsync(string connectionString, string sql, params NpgsqlParameter[] parameters)
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        await command.ExecuteNonQueryAsync();
    }

    /// <summary>
    /// Both apps are stopped first, then ClearAllPools closes pooled connections before dropping
    /// the databases. "with (force)" ends any sessions still open. The null checks cover members
    /// that were never set.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        Client?.Dispose();
        PrintService?.Dispose();
        if (App != null) { await App.StopAsync(); await App.DisposeAsync(); }
        if (m_printService != null) { await m_printService.StopAsync(); await m_printService.DisposeAsync(); }
        NpgsqlConnection.ClearAllPools();
        // The other databases are dropped first, then the host's own.
        foreach (var db in m_otherDbs.Append(m_db))
            await ExecuteAsync(Server + ";Database=postgres", $"drop database if exists {db} with (force)");
        Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Walks up from the test binaries to the folder holding Allabex.sln, which schema paths are
    /// relative to. Reaching the filesystem root without finding it ends in a
    /// NullReferenceException.
    /// </summary>
    private static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Allabex.sln")))
                dir = dir.Parent!;
            return dir.FullName;
        }
    }
}
