using System.Reflection;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.WebNext.Core.BPMN;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// The route of the business processes opened in the route editor (BPMNLoader over the user's
/// database): read-only for a system route (code SYS_...) and for a user whose access flag to it
/// is 2 or more (sql/bpmn.sql).
/// </summary>
public class BpmnLoaderTests
{
    /// <summary>A schema provider that leaves the route's tables as they are.</summary>
    public class KeepSchema : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => Task.CompletedTask;
    }

    [Theory]
    [InlineData("SYS_MAIN", 0, true, true)]
    [InlineData("ROUTE_A", 2, false, true)]
    [InlineData("ROUTE_A", 1, false, false)]
    public async Task RouteOpensReadOnlyWhenSystemOrNotAllowed(string code, int access, bool system, bool readOnly)
    {
        await using var db = await ScratchPostgres.CreateAsync();
        string Sql(string path) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../" + path));
        await db.RunAsync(Sql("087_AllabexCore/sql/objects.sql") + Sql("045_AllabexWebNextCore/sql/bpmn.sql") + $"""
            create function dbo.route_edit(v_link text) returns table (link integer, router_code text, guid text)
                language sql as $$ select v_link::integer, '{code}', null::text $$;
            insert into dbo.sys_objects (obj_code, title, edit_proc) values ('ROUTES', 'Маршруты', 'dbo.route_edit');
            insert into dbo.sys_object_tables (obj_code, orders, name, key_field) values ('ROUTES', 1, 'bpms_router', 'link');
            insert into dbo.bpmn_route_access values ('ROUTES', '5', session_user, @access);
            """, new Npgsql.NpgsqlParameter("access", access));
        var session = new UserSession { ClientId = "c1", ConnectionSettings = new DbAccessProvider().ResolveDbAccess(DataSourceTypes.PostgreSql).BuildConnectionSettings(db.ConnectionString) };
        session.SetMainDataSource();
        var context = new AdapterContext(session.DataSource, new DbAccessProvider());
        var loader = new BPMNLoader(new AdapterProxy<BPMNAdapter>(() => new BPMNAdapter(context, new DocumentSettingsAdapter(context))),
            DispatchProxy.Create<ISchemaProvider, KeepSchema>(), session, new BPMNIdentifier("ROUTES", "5", null));

        var result = await loader.Load(default);

        Assert.Equal((system, readOnly, "5"), (result.IsSystemRoute, result.IsReadOnly, result.Outcome.Link));
    }
}
