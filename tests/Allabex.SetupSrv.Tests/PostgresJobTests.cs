/*
 * Runs DbUpdateManager jobs against a real PostgreSQL database and the server that Setup.Server
 * serves. The constructor creates a fresh database with a dbo schema and a dbo.verks function
 * reporting one complex at version 1.1 build 0300; Dispose drops it. Patch publishes a one-script
 * patch one build above that, so update tasks made by Task find it applicable. Results are read
 * back through Sql, and install reports through Setup.Server.InstallInfo.
 */
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;
using Npgsql;

namespace Allabex.SetupSrv.Tests;

/// <summary>
/// DbUpdateManager jobs on PostgreSQL (PGHOST, PGUSER, PGPASSWORD; default 127.0.0.1,
/// postgres, postgres). Each test makes its own database and drops it.
/// </summary>
public sealed class PostgresJobTests : IDisposable
{
    private readonly Setup _setup;
    /// <summary>
    /// A letter prefix and twelve lower-case hex characters make a name that can go into create and
    /// drop statements unquoted.
    /// </summary>
    private readonly string _db = "setupsrv_" + Guid.NewGuid().ToString("N")[..12];

    /// <summary>
    /// A new object per call, so a test can change a copy, such as the password, without affecting
    /// the others.
    /// </summary>
    private static ConnectionSettings Settings(string db) => new()
    {
        DataSourceType = DataSourceTypes.Postgre, DataBase = db,
        Server = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1",
        UserName = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres",
        Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"
    };

    /// <summary>
    /// Pooling is off so these helper connections never hold the database open; the result is the
    /// first column of the first row, null when no row and DBNull for an SQL null.
    /// </summary>
    private static object? Sql(string db, string sql, params NpgsqlParameter[] parameters)
    {
        var s = Settings(db);
        using var connection = new NpgsqlConnection($"Host={s.Server};Username={s.UserName};Password={s.Password};Database={db};Pooling=false");
        connection.Open();
        var command = new NpgsqlCommand(sql, connection);
        command.Parameters.AddRange(parameters);
        return command.ExecuteScalar();
    }

    public PostgresJobTests()
    {
        Sql("postgres", $"create database {_db}");
        // dbo.verks reports the complex at version 1.1 build 0300, which matches the version and
        // build in Task.
        Sql(_db, "create schema dbo; create function dbo.verks() returns table(complexname text, versions text, build text, date_update timestamp) " +
                 "language sql as $$ select 'Бюджет'::text, '1.1'::text, '0300'::text, now()::timestamp $$");
        _setup = new Setup();
    }

    public void Dispose()
    {
        // Pooled connections the manager may have left open are released first, because this drop
        // has no force option and fails while sessions remain. if exists covers the test that
        // drops the database itself.
        NpgsqlConnection.ClearAllPools();
        Sql("postgres", $"drop database if exists {_db}");
        _setup.Dispose();
    }

    /// <summary>
    /// The version and build match dbo.verks. Passing "" or another name points the connection at
    /// no database or at a different one.
    /// </summary>
    private UpdateTask Task(string? db = null) => new()
    {
        Operation = UpdateTask.TaskOperationEnum.UpdateMode, PackageType = UpdatePackage.PackageTypeEnum.Patch, DbType = 5,
        DbVersion = "1.1", DbBuild = "0300", PackGuids = new[] { "pkP" }, InstallXpks = false, ConnectionSettings = Settings(db ?? _db)
    };

    /// <summary>
    /// Build 0301 is one above the database's 0300, and the patch has a single script file, p.fc.
    /// </summary>
    private void Patch() =>
        _setup.Server.Put("packages/pkP/setupsrv.ini", "guid=pkP\r\npackagetype=1\r\ndbmsType=2\r\ntypeversion=5;1.1\r\nbuild=0301\r\ntitle=Patch\r\nname=setupsrv.ini\r\nFILE=1;p.fc;Script\r\n");

    [Fact]
    public async Task CheckDbConnection_TrueOrThrows()
    {
        var bad = Settings(_db);
        bad.Password = "wrong";

        Assert.True(await _setup.Manager().CheckDbConnection(Settings(_db), default));
        // A wrong password throws a plain Exception whose message starts with the connection error
        // text instead of returning false.
        var e = await Assert.ThrowsAsync<Exception>(() => _setup.Manager().CheckDbConnection(bad, default));
        Assert.StartsWith("Ошибка подключения к СУБД", e.Message);
    }

    [Fact]
    public async Task GetDatabaseList_And_ServerOsName()
    {
        // An empty database name; the server's list must include the test database as a database
        // entry.
        var list = await _setup.Manager().GetDatabaseListAsync(Task(""));

        Assert.Contains(list, d => d.Title == _db && d.Entity == DatabaseItem.DBEntity.Database);
        Assert.Equal("linux", await _setup.Manager().GetServerOsNameAsync(Task()));
    }

    [Fact]
    public async Task ExecuteUpdate_RunsPatchBatches_RecordsState_AndListSkipsIt()
    {
        Patch();
        // GO and go on lines of their own split the script into two batches: the create, then the
        // insert.
        _setup.Server.Put("packages/pkP/p.fc", Setup.Fc(("p.sql", "create table dbo.t (a int);\nGO\ninsert into dbo.t values (7);\ngo\n")));

        var result = await _setup.Manager().ExecuteUpdateAsync(Task());

        Assert.StartsWith("Успешно завершено", result);
        Assert.Equal(7, Sql(_db, "select a from dbo.t"));
        // Status 0 is recorded for the successful file, and sys_update_desc holds the version with
        // state set.
        Assert.Equal(0, Sql(_db, "select status from dbo.sys_update where pack_id = 'pkP' and file_name = 'p.fc'"));
        Assert.Equal("1.1", Sql(_db, "select version from dbo.sys_update_desc where pack_id = 'pkP' and state"));
        // After a successful patch the server gets "pkP:1:2"; a failing run reports "pkP:0:2"
        // instead.
        Assert.Equal(new[] { "pkP:1:2" }, _setup.Server.InstallInfo);
        // Once the patch is recorded as installed, the package list offers nothing more for this
        // database.
        Assert.Empty(await _setup.Manager().GetPackageListAsync(Task()));
        Assert.Contains("<b>Бюджет</b> (Версия: 1.1.0300)", await _setup.Manager().GenerateDatabaseInfoAsync(Settings(_db)));
    }

    [Fact]
    public async Task ExecuteUpdate_FailingBatch_RecordsErrorAndBatchIndex()
    {
        Patch();
        // The second batch inserts into a table that does not exist, so the first batch runs and
        // the second fails.
        _setup.Server.Put("packages/pkP/p.fc", Setup.Fc(("p.sql", "create table dbo.t (a int);\nGO\ninsert into dbo.nothing values (1);\nGO\n")));

        var result = await _setup.Manager().ExecuteUpdateAsync(Task());

        Assert.StartsWith("Завершено с ошибками", result);
        Assert.Equal(2, Sql(_db, "select status from dbo.sys_update where pack_id = 'pkP'"));
        // With the second of two batches failing, go_count holds 1 next to error status 2.
        Assert.Equal(1, Sql(_db, "select go_count from dbo.sys_update where pack_id = 'pkP'"));
        Assert.Equal(new[] { "pkP:0:2" }, _setup.Server.InstallInfo);
    }

    [Fact]
    public async Task ExecuteUpdate_CheckScriptAsksTheUser_ANoAnswerStopsThePatch()
    {
        // FILE kind 3 marks c.fc as a check script, with utf8 as its fourth field; it is listed
        // before the patch script p.fc.
        _setup.Server.Put("packages/pkP/setupsrv.ini", "guid=pkP\r\npackagetype=1\r\ndbmsType=2\r\ntypeversion=5;1.1\r\nbuild=0301\r\ntitle=Patch\r\nname=setupsrv.ini\r\nFILE=3;c.fc;Check;utf8\r\nFILE=1;p.fc;Script\r\n");
        // The check row gives a code, the question, and the two answer texts the user chooses
        // between.
        _setup.Server.Put("packages/pkP/c.fc", Setup.Fc(("c.sql", "select 0, 'Продолжить?', 'Да', 'Нет'")));
        _setup.Server.Put("packages/pkP/p.fc", Setup.Fc(("p.sql", "create table dbo.t (a int);\n")));
        var manager = _setup.Manager();
        var task = Task();
        task.WriteToLog = true;
        var asked = new List<string>();
        // Answers every query with 0, the "no" choice, addressed by the query's own Id; the patch
        // must then stop before p.fc.
        task.OnUserQuery += q => { asked.Add(q.Message); manager.AnswerQuery(q.Id, 0, 0); };

        var result = await manager.ExecuteUpdateAsync(task);

        Assert.Equal(new[] { "Продолжить?" }, asked);
        Assert.StartsWith("Завершено с ошибками", result);
        Assert.Contains("Пользователь не согласен с условиями.", await manager.GetStatusMessageAsync(task.UniqueName));
        // to_regclass gives null for a missing table, and its text cast stays null, so DBNull
        // proves p.fc never ran.
        Assert.Equal(DBNull.Value, Sql(_db, "select to_regclass('dbo.t')::text"));
    }

    [Fact]
    public async Task ExecuteUpdate_RunsTheCheckScriptOfEveryPackage_LastFirst()
    {
        // Two patches with builds 0301 and 0302, each holding only a check script that asks its
        // own guid.
        foreach (var (guid, build) in new[] { ("pkP", "0301"), ("pkQ", "0302") })
        {
            _setup.Server.Put($"packages/{guid}/setupsrv.ini", $"guid={guid}\r\npackagetype=1\r\ndbmsType=2\r\ntypeversion=5;1.1\r\nbuild={build}\r\ntitle={guid}\r\nname=setupsrv.ini\r\nFILE=3;c.fc;Check;utf8\r\n");
            _setup.Server.Put($"packages/{guid}/c.fc", Setup.Fc(("c.sql", $"select 0, '{guid}?', 'Да', 'Нет'")));
        }
        var manager = _setup.Manager();
        var task = Task();
        task.PackGuids = new[] { "pkP", "pkQ" };
        var asked = new List<string>();
        // Answers 1 to every query so that both check scripts run to the end.
        task.OnUserQuery += q => { asked.Add(q.Message); manager.AnswerQuery(q.Id, 1, 0); };

        await manager.ExecuteUpdateAsync(task);

        // The check script of the higher build, pkQ, is asked first.
        Assert.Equal(new[] { "pkQ?", "pkP?" }, asked);
    }

    [Fact]
    public async Task CheckTask_MissingDatabase_ConnectionError()
    {
        // The database name does not exist, so the check stops at the connection with
        // exDBConnectionError and a message naming that database.
        var task = await _setup.Manager().CheckTaskAsync(Task(_db + "_none"), Array.Empty<UpdatePackage>());

        Assert.Equal(TaskCompleteState.exDBConnectionError, task.CompleteState);
        Assert.StartsWith("Ошибка подключения к СУБД " + _db + "_none", task.LastError);
    }

    [Fact]
    public async Task PrepareDbms_RunsServerFunctionsScript()
    {
        // The functions script is fetched from this shared path on the server, and
        // PrepareDbmsAsync runs it in the task's database.
        _setup.Server.Put("shared/client/windows/setupsrv/clientslibs/postgre_funcs.fc",
            Setup.Fc(("postgre_funcs.sql", "create function dbo.ks_answer() returns int language sql as $$ select 42 $$;")));

        Assert.True(await _setup.Manager().PrepareDbmsAsync(Task()));
        Assert.Equal(42, Sql(_db, "select dbo.ks_answer()"));
    }

    [Fact]
    public async Task GenerateDatabaseInfo_ShowsTheComplexOfVerks()
    {
        var html = await _setup.Manager().GenerateDatabaseInfoAsync(Settings(_db));

        Assert.Contains("Бюджет", html);
        Assert.Contains("1.1.0300", html);
    }

    [Fact]
    public async Task DeleteDatabase_DropsOrReportsError()
    {
        // Releases pooled connections first so none keeps the database in use during the drop.
        NpgsqlConnection.ClearAllPools();
        var deleted = await _setup.Manager().DeleteDatabaseAsync(Settings(_db));
        // The second drop targets a database that is already gone and must report failure instead
        // of throwing.
        var missing = await _setup.Manager().DeleteDatabaseAsync(Settings(_db));

        Assert.True(deleted.Result);
        // The pg_database query returns no row, so the scalar is null once the drop has succeeded.
        Assert.Null(Sql("postgres", "select 1 from pg_database where datname = @db", new NpgsqlParameter("db", _db)));
        Assert.False(missing.Result);
        Assert.Contains("does not exist", missing.Message);
    }
}
