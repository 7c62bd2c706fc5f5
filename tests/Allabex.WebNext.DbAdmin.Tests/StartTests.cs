/*
 * Creates a throwaway PostgreSQL database, starts the database administrator's web application on
 * it and drives it over HTTP. A request before sign-in is refused, a password sign-in opens a
 * session, and the database tree marks the current database. Two tests check that an empty login
 * or an empty password gets the wrong-credentials answer even with PGUSER and PGPASSWORD set. One
 * resolves every DbAdminModule type for a system administrator's session.
 */
using System.Net;
using System.Text;
using Allabex.Core.Data;
using Allabex.Core.WebNext;
using Allabex.DbClient;
using Allabex.WebNext.DbAdmin;
using Allabex.WebNext.DbAdmin.Modules;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The program's start (DbAdminWebAppBuilder): its password sign-in and sessions, and the SQL administrator's module.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Only an unset variable takes the fallback; a variable set to an empty string is returned as
    /// it is.
    /// </summary>
    private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

    [Fact]
    public async Task A_database_manager_signs_in_by_password_and_gets_the_tree_a_request_without_a_session_is_refused()
    {
        string host = Env("PGHOST", "127.0.0.1"), user = Env("PGUSER", "postgres"), password = Env("PGPASSWORD", "postgres");
        var server = $"Host={host};Username={user};Password={password}";
        // The "N" format gives 32 hex digits without hyphens, so the name is a plain identifier
        // that can be spliced unquoted into the create and drop statements.
        var name = "dbadmin_start_" + Guid.NewGuid().ToString("N");
        await using (var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres"))
        {
            await admin.OpenAsync();
            // The statement runs on the postgres database because the new database does not exist
            // yet.
            await new Npgsql.NpgsqlCommand($"create database {name}", admin).ExecuteNonQueryAsync();
        }
        try
        {
            await using (var db = new Npgsql.NpgsqlConnection($"{server};Database={name}"))
            {
                await db.OpenAsync();
                // Runs the login schema copied beside the test binaries, then registers the
                // connecting role in dbo.sys_users as a system and general administrator, so the
                // sign-in below finds it.
                await new Npgsql.NpgsqlCommand(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "login.sql")) +
                    ";insert into dbo.sys_users (login, user_type, is_sys_admin, is_general_admin) values (@login, 8, true, true)", db)
                    { Parameters = { new Npgsql.NpgsqlParameter("login", user) } }.ExecuteNonQueryAsync();
            }
            // Port 0 lets the server choose a free port, which app.Urls reports. The profile names
            // only host and database; the credentials come from the sign-in.
            await using var app = BaseWebAppBuilder.CreateBuilder<DbAdminWebAppBuilder>(["--urls", "http://127.0.0.1:0",
                $"--ConnectionProfiles:main=DataSourceType=PostgreSql;Host={host};Database={name}"]).Build();
            await app.StartAsync();
            using var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
            Task<HttpResponseMessage> Post(string action, object body) =>
                client.PostAsync(action, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

            // The client has not signed in yet, so this protected action answers 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await Post("ServerJobsEdit/CheckCommand", new { command = "" })).StatusCode);

            var signIn = JObject.Parse(await (await Post("AuthorizationManager/Authorize", new { login = user, password, profile = "main" })).Content.ReadAsStringAsync());
            Assert.Equal(1, (int)signIn["connectionResult"]);

            // The same HttpClient makes this request after the sign-in. Exactly one node must
            // carry the new database's name and be flagged as current.
            var tree = JObject.Parse(await (await Post("DbList/Load", new { })).Content.ReadAsStringAsync());
            Assert.True((bool)tree["tree"].Single(n => (string)n["text"] == name)["isCurrentDb"]);
            await app.StopAsync();
        }
        finally
        {
            // Clearing the pools and dropping WITH (FORCE) end any session still holding the test
            // database. The drop runs even when an assertion failed.
            Npgsql.NpgsqlConnection.ClearAllPools();
            await using var admin = new Npgsql.NpgsqlConnection(server + ";Database=postgres");
            await admin.OpenAsync();
            await new Npgsql.NpgsqlCommand($"drop database if exists {name} with (force)", admin).ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// An empty login is refused as a wrong one, not signed in as the server's environment user (PGUSER, PGPASSWORD).
    /// </summary>
    [Fact]
    public async Task An_empty_login_is_refused_as_a_wrong_one()
    {
        // The postgres database always exists, so this test needs no setup or cleanup.
        await using var app = BaseWebAppBuilder.CreateBuilder<DbAdminWebAppBuilder>(["--urls", "http://127.0.0.1:0",
            $"--ConnectionProfiles:main=DataSourceType=PostgreSql;Host={Env("PGHOST", "127.0.0.1")};Database=postgres"]).Build();
        await app.StartAsync();
        using var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };

        var signIn = await client.PostAsync("AuthorizationManager/Authorize", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(
            new { login = "", password = Env("PGPASSWORD", "postgres"), profile = "main" }), Encoding.UTF8, "application/json"));

        // The whole body is compared, so any change to field names, their order or the message
        // text fails the test.
        Assert.Equal("{\"connectionResult\":3,\"message\":\"Неверное имя пользователя или пароль.\"}", await signIn.Content.ReadAsStringAsync());
        await app.StopAsync();
    }

    /// <summary>
    /// An empty password is refused as a wrong one by a server that asks for a password, though the host's shell exports
    /// PGUSER and PGPASSWORD as the README says.
    /// </summary>
    [Fact]
    public async Task An_empty_password_is_refused_as_a_wrong_one_though_PGPASSWORD_is_exported()
    {
        // The exported values, nulls included, are kept so the finally block can restore them;
        // setting a variable to null removes it.
        string exportedUser = Environment.GetEnvironmentVariable("PGUSER"), exportedPassword = Environment.GetEnvironmentVariable("PGPASSWORD");
        string user = exportedUser ?? "postgres", password = exportedPassword ?? "postgres";
        Environment.SetEnvironmentVariable("PGUSER", user);
        Environment.SetEnvironmentVariable("PGPASSWORD", password);
        try
        {
            await using var app = BaseWebAppBuilder.CreateBuilder<DbAdminWebAppBuilder>(["--urls", "http://127.0.0.1:0",
                $"--ConnectionProfiles:main=DataSourceType=PostgreSql;Host={Env("PGHOST", "127.0.0.1")};Database=postgres"]).Build();
            await app.StartAsync();
            using var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };

            var signIn = await client.PostAsync("AuthorizationManager/Authorize", new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(
                new { login = user, password = "", profile = "main" }), Encoding.UTF8, "application/json"));

            Assert.Equal("{\"connectionResult\":3,\"message\":\"Неверное имя пользователя или пароль.\"}", await signIn.Content.ReadAsStringAsync());
            await app.StopAsync();
        }
        finally
        {
            Environment.SetEnvironmentVariable("PGUSER", exportedUser);
            Environment.SetEnvironmentVariable("PGPASSWORD", exportedPassword);
        }
    }

    [Fact]
    public async Task The_start_makes_every_type_of_the_module_for_a_system_administrators_request()
    {
        // The module is built again in a bare Autofac container only to list its registrations.
        // Only implementations from the module's own assembly are kept, then resolved from the
        // started host.
        await using var host = await DbAdminHost.StartAsync();
        var module = new ContainerBuilder();
        module.RegisterModule<DbAdminModule>();
        var types = module.Build().ComponentRegistry.Registrations.Select(r => r.Activator.LimitType)
            .Where(type => type.Assembly == typeof(DbAdminModule).Assembly).ToList();
        using var scope = host.App.Services.CreateScope();
        // The session is planted in the scope before anything is resolved, so every type that
        // needs it finds an authorized system administrator.
        var settings = new ConnectionSettings { DataSourceType = DataSourceTypes.PostgreSql, Server = "127.0.0.1", UserIsSysAdmin = true };
        scope.ServiceProvider.GetRequiredService<Allabex.WebNext.Core.IUserSessionAccessor>().UserSession =
            new Allabex.WebNext.Core.UserSession { ClientId = "c1", IsAuthorized = true, ConnectionSettings = settings, DataSource = new DataSource(settings) };

        // The count is pinned at twelve, so adding or removing a registration means changing it.
        Assert.Equal(12, types.Count);
        Assert.All(types, type => Assert.NotNull(scope.ServiceProvider.GetRequiredService(type)));
    }
}
