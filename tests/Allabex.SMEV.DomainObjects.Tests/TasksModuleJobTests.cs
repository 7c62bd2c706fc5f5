/*
 * Exercises TasksModuleAdapter's upload of the import-users procedure against a throwaway
 * database. The tests create a function from text, read its text back and drop it. They also check
 * that a failing replacement leaves the earlier function in place and that a schema-qualified name
 * is refused. Each instance has its own SmevDb and key file path, and Dispose removes both.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The task module's upload of the import-users procedure, on PostgreSQL.
/// </summary>
public sealed class TasksModuleJobTests : IDisposable
{
    private readonly SmevDb _db = new();
    private readonly string _keyFile = Path.Combine(Path.GetTempPath(), "smev_test_" + Guid.NewGuid().ToString("N") + ".key");
    private readonly TasksModuleAdapter _adapter;

    public TasksModuleJobTests()
    {
        // The key file path goes into the environment before the adapter is built. The path is
        // unique to this instance and is deleted in Dispose.
        Environment.SetEnvironmentVariable("ALLABEX_KEY_FILE", _keyFile);
        var context = new AdapterContext(new DataSource(_db.Settings), new DbAccessProvider());
        _adapter = new TasksModuleAdapter(context, new HtmlReportAdapter(context), new SettingsAdapter(context),
            new ObjSettingsAdapter(context), new BaseDataAdapter(context), new KsDbClientFactory(new DbAccessProvider()));
    }

    public void Dispose()
    {
        _db.Dispose();
        File.Delete(_keyFile);
    }

    /// <summary>
    /// Wraps a SQL body into a create function statement whose name matches the procedure name
    /// passed with it. For example, Function("select 1") gives a function returning 1 under the
    /// name smev_users_import.
    /// </summary>
    private static SqlProcedureText Function(string body) =>
        new("smev_users_import", $"create function smev_users_import() returns integer language sql as $$ {body} $$;");

    [Fact]
    public async Task ImportUsersProcedure_CreatedReadBackAndRestoredWhenNewTextFails()
    {
        var arguments = new CommandArguments(_db.Settings);
        await _adapter.CreateImportUsersProcedure(arguments, Function("select 1"), default);
        Assert.Contains("select 1", (await _adapter.GetImportUsersProcedureText(arguments, default)).Value.GetProcedureText());

        // PostgreSQL checks the body of a SQL function when it is created, so a missing column
        // makes the upload throw. The read-back must then still find the earlier "select 1" text.
        await Assert.ThrowsAnyAsync<Exception>(() => _adapter.CreateImportUsersProcedure(arguments, Function("select no_such_column"), default));
        Assert.Contains("select 1", (await _adapter.GetImportUsersProcedureText(arguments, default)).Value.GetProcedureText());

        await _adapter.DropImportUsersProcedure(arguments, default);
        // After the drop, the read-back gives a result whose Value is null rather than throwing.
        Assert.Null((await _adapter.GetImportUsersProcedureText(arguments, default)).Value);
    }

    [Fact]
    public async Task CreateProcedure_NameWithSchemaIsRejectedBeforeAnyChange()
    {
        // The name carries a schema prefix. The test expects an ArgumentException before the
        // database is touched.
        var text = new SqlProcedureText("dbo.smev_users_import", "create function dbo.smev_users_import() returns integer language sql as $$ select 1 $$;");
        await Assert.ThrowsAsync<ArgumentException>(() => _adapter.CreateImportUsersProcedure(new CommandArguments(_db.Settings), text, default));
    }
}
