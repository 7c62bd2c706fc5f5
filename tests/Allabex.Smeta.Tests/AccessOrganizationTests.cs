/*
 * Checks organisation access against the shared Smeta database. The test runs the two access
 * scripts copied next to the test binaries, then seeds two access objects. It loads user 5's
 * access tree, changes one node and saves it through the same adapter. Finally it checks where the
 * saved value landed.
 */
using Xunit;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public class AccessOrganizationTests : IClassFixture<SmetaDatabase>
{
    private readonly SmetaDatabase m_db;

    public AccessOrganizationTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // An organisation's access to the objects is read as the objects' tree and saved per object through the
    // adapter's own procedures (sql/smeta_access.sql over 087's sql/obj_access.sql).
    [Fact]
    public async Task OrganisationAccessIsLoadedAndSaved()
    {
        // obj_access.sql has to run before smeta_access.sql, because the second script builds on
        // the first.
        await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "obj_access.sql")));
        await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "smeta_access.sql")));
        // PROV's self_link 1 places it under DOC, which gives the root → DOC → PROV shape the
        // Assert.Single calls walk.
        await m_db.ExecuteAsync("insert into dbo.access_objects (link, code, name, access_base) values (1, 'DOC', 'Documents', 3);" +
            "insert into dbo.access_objects (link, self_link, code, name, access_base) values (2, 1, 'PROV', 'Entries', 1)");
        var adapter = new AccessOrganizationAdapter(m_db.Context, new BaseObjSettingsAdapter(m_db.Context));
        // User 5 is the value the save writes as dep_link, which the check below queries.
        var identifier = new ObjAccessIdentifier { User = 5, Mode = SettingMode.Access, ObjCode = "" };
        var arguments = new CommandArguments(m_db.Context.DataSource);

        var root = (await adapter.LoadOutcomeAsync(arguments, identifier)).TreeObjects.Root;
        var doc = Assert.Single(root.DirectChildren.Nodes);
        var prov = Assert.Single(doc.DirectChildren.Nodes);
        prov.Data.Access = 1;
        await adapter.SaveChangesAsync(arguments, identifier, new[] { prov.Data });

        Assert.Equal(1, await m_db.ScalarAsync("select access from dbo.obj_access_dep where dep_link = 5 and link = 2"));
        // The save lands only in the per-department table and leaves dbo.obj_access empty.
        Assert.Equal(0L, await m_db.ScalarAsync("select count(*) from dbo.obj_access"));
    }
}
