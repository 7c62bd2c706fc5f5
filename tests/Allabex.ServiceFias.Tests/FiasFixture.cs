/*
 * Provides one service instance for the "fias" collection. InitializeAsync creates a login role
 * and two databases through psql and seeds the ФИАС one. It then starts the stub update server on
 * a free port and starts the service through WebApplicationFactory, with in-memory settings that
 * point at all of these. Tests use Client, which sends Basic credentials, Factory for services,
 * and the static helpers. RunJobAsync fires the scheduled load and waits for it; DisposeAsync
 * stops the scheduler first, then the service and the stub, and finally drops the databases, the
 * role and the temp folder.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http.Headers;
using System.Text;
using Allabex.ServiceFias;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Quartz;
using Xunit;

namespace Allabex.ServiceFias.Tests;

/// <summary>
/// The service as Program starts it, over two fresh databases on the local PostgreSQL (the ФИАС one
/// filled from sql/fias.sql and a few rows) and the stand-in of the update service on 127.0.0.1.
/// Everything is removed at the end.
/// </summary>
public sealed class FiasFixture : IAsyncLifetime
{
    /// <summary>
    /// Static, so there is one role name per test process; the do block below creates the role only
    /// if it does not already exist.
    /// </summary>
    private static readonly string Role = "fias_test_" + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// Set per fixture instance; it names both databases.
    /// </summary>
    private readonly string _suffix = Guid.NewGuid().ToString("N")[..8];
    public string Root { get; } = Directory.CreateTempSubdirectory("fias-test").FullName;
    /// <summary>
    /// The folder the stub server serves from, inside Root so it is deleted along with it.
    /// </summary>
    public string StubRoot => Path.Combine(Root, "nalog");
    public string FiasCs => Cs("fias_test_" + _suffix);
    public string GarCs => Cs("gar_test_" + _suffix);
    public WebApplicationFactory<Program> Factory { get; private set; }
    public HttpClient Client { get; private set; }
    private WebApplication _stub;

    /// <summary>
    /// Command Timeout=0 removes Npgsql's command time limit, so long loads are not cut off.
    /// </summary>
    private static string Cs(string db) => $"Host=127.0.0.1;Database={db};Username={Role};Password={Role};Command Timeout=0";

    /// <summary>
    /// Builds fixed Guids from small numbers: G(7) is "00000000-0000-0000-0000-000000000007".
    /// </summary>
    public static string G(int n) => $"00000000-0000-0000-0000-{n:D12}";

    public async Task InitializeAsync()
    {
        // Runs through psql as the postgres OS user; both new databases are owned by the test
        // role.
        Psql("postgres", $"do $$ begin if not exists (select from pg_roles where rolname = '{Role}') then create role {Role} login password '{Role}'; end if; end $$;" +
            $"create database fias_test_{_suffix} owner {Role}; create database gar_test_{_suffix} owner {Role};");
        // The rum extension is created in the ГАР database here, before the service ever connects
        // as the role.
        Psql("gar_test_" + _suffix, "create extension rum;");
        var fiasSql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "fias.sql"));
        // Seeds a small ФИАС tree: a city, objects at levels 3, 4, 6 and 7 under it, two houses on
        // the street and one flat in the first house. Each @gN is the Guid G(N).
        Execute(FiasCs, fiasSql + @"
insert into addrobj (aoid, aoguid, parentguid, formalname, offname, shortname, aolevel, regioncode, code, actstatus) values
 (@g1, @g11, null, 'Москва', 'Москва', 'г', 1, '77', '7700000000000', 1),
 (@g3, @g13, @g11, 'Тестовый', 'Тестовый', 'р-н', 3, '77', null, 1),
 (@g4, @g14, @g11, 'Зеленоград', 'Зеленоград', 'г', 4, '77', null, 1),
 (@g6, @g16, @g11, 'Внуково', 'Внуково', 'п', 6, '77', null, 1),
 (@g7, @g17, @g11, 'Ленина', 'Ленина', 'ул', 7, '77', '77000000000123', 1);
insert into socrbase values ('701', 7, 'ул', 'Улица');
insert into eststat values (2, 'Дом', 'д');
insert into flattype values (2, 'Квартира', 'кв.');
insert into house (houseid, houseguid, aoguid, housenum, eststatus, postalcode, enddate) values
 (@g21, @g31, @g17, '5', 2, '101000', '2079-06-06'),
 (@g22, @g32, @g17, '5а', 2, '101000', '2079-06-06');
insert into room (roomid, roomguid, houseguid, flatnumber, flattype, postalcode) values (@g41, @g51, @g31, '7', 2, '101001');",
            new[] { 1, 3, 4, 6, 7, 11, 13, 14, 16, 17, 21, 22, 31, 32, 41, 51 }.Select(n => new NpgsqlParameter("g" + n, Guid.Parse(G(n)))).ToArray());

        // Port 0 lets the system pick a free port; after StartAsync, _stub.Urls holds the bound
        // address used below.
        _stub = NalogFiasServiceStub.StubServer.Create(["--Root", StubRoot, "--Port", "0"]);
        await _stub.StartAsync();
        // Two hours behind the clock (at 14:30 it gives 12:30), so the scheduled time has already
        // passed; the tests start loads through RunJobAsync.
        var time = DateTime.Now.AddHours(-2).ToString("HH:mm");
        // The user entry stores a hash of the password, while Client sends the plain credentials
        // in its Basic header.
        Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.ConfigureAppConfiguration((_, c) => c.AddInMemoryCollection(new Dictionary<string, string>
        {
            ["ServiceFias:SupportFormat"] = "3",
            ["ServiceFias:OptionAPI"] = "true",
            ["ServiceFias:NalogFiasServiceUrl"] = _stub.Urls.First() + "/",
            ["ServiceFias:Users:test"] = HashManager.HashString("secret"),
            ["ServiceFias:Fias:ConnectionString"] = FiasCs,
            ["ServiceFias:Gar:ConnectionString"] = GarCs,
            ["ServiceFias:Fias:SheduleTime"] = time,
            ["ServiceFias:Gar:SheduleTime"] = time,
            ["ServiceFias:Fias:UpdatePaths:FileArchive"] = Path.Combine(Root, "fias", "fias_xml.zip"),
            ["ServiceFias:Gar:UpdatePaths:FileArchive"] = Path.Combine(Root, "gar", "gar_xml.zip"),
        })));
        Client = Factory.CreateClient();
        // Basic credentials that match the user configured above, sent with every request made
        // through Client.
        Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("test:secret")));
    }

    public async Task DisposeAsync()
    {
        // Shutdown(true) waits for a running job to finish, so no load is still using the
        // databases when they are dropped.
        await (await Factory.Services.GetRequiredService<ISchedulerFactory>().GetScheduler()).Shutdown(true);
        Factory.Dispose();
        await _stub.DisposeAsync();
        NpgsqlConnection.ClearAllPools();
        // with (force) ends any remaining sessions, and the role is dropped only after the
        // databases it owns are gone.
        Psql("postgres", $"drop database fias_test_{_suffix} with (force); drop database gar_test_{_suffix} with (force); drop role if exists {Role};");
        Directory.Delete(Root, true);
    }

    /// <summary>
    /// Fires the scheduled LoadFias job now and waits until the ГАР database has the version and the job is done.
    /// </summary>
    public async Task RunJobAsync(int expectedGarVersion)
    {
        var scheduler = await Factory.Services.GetRequiredService<ISchedulerFactory>().GetScheduler();
        // Single throws unless the scheduler holds exactly one job.
        await scheduler.TriggerJob((await scheduler.GetJobKeys(Quartz.Impl.Matchers.GroupMatcher<JobKey>.AnyGroup())).Single());
        var until = DateTime.UtcNow.AddMinutes(2);
        // Waits until the ГАР history's highest version equals the expected one and no job is
        // still executing; coalesce gives 0 for an empty history.
        while (Convert.ToInt32(Scalar(GarCs, "select coalesce(max(versionid), 0) from history")) != expectedGarVersion || (await scheduler.GetCurrentlyExecutingJobs()).Count > 0)
        {
            // Fails after two minutes instead of looping forever.
            Assert.True(DateTime.UtcNow < until, "the job did not load version " + expectedGarVersion);
            await Task.Delay(200);
        }
    }

    public static void Zip(string path, params (string Name, string Xml)[] entries)
    {
        // Create mode writes a new archive; an entry name may include a folder, such as "77/".
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach (var (name, xml) in entries)
        {
            using var writer = new StreamWriter(zip.CreateEntry(name).Open());
            // Each entry gets a UTF-8 XML declaration in front of the given XML.
            writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml);
        }
    }

    public static object Scalar(string cs, string sql, params NpgsqlParameter[] parameters)
    {
        // Opens a new connection on each call and returns the first column of the first row, or
        // null when there is no row.
        using var connection = new NpgsqlConnection(cs);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        return command.ExecuteScalar();
    }

    /// <summary>
    /// Same as Scalar, with the result discarded.
    /// </summary>
    private static void Execute(string cs, string sql, params NpgsqlParameter[] parameters) => Scalar(cs, sql, parameters);

    private static void Psql(string db, string sql)
    {
        // Runs psql as the postgres OS user through su, feeding the SQL on standard input;
        // ON_ERROR_STOP=1 makes the first failing statement end psql with a non-zero exit code.
        var start = new ProcessStartInfo("su", ["postgres", "-c", $"psql -v ON_ERROR_STOP=1 -q -d {db}"]) { RedirectStandardInput = true, RedirectStandardError = true };
        using var process = Process.Start(start)!;
        process.StandardInput.Write(sql);
        process.StandardInput.Close();
        // Standard error is read to the end before waiting, so a full pipe cannot leave psql
        // blocked.
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        // The failure message carries psql's error output.
        Assert.True(process.ExitCode == 0, error);
    }
}

/// <summary>
/// Binds the name "fias" to this fixture, which is created once for the whole collection.
/// </summary>
[CollectionDefinition("fias")]
public class FiasCollection : ICollectionFixture<FiasFixture>
{
}
