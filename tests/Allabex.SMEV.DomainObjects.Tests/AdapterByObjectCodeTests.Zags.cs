/*
 * Runs one SMEV 3 ZAGS request type per case against the test database. It loads the schema script
 * and creates an edit function that returns two cursors, request fields and person fields. That
 * function is registered for the object code along with two table names. The test then inserts an
 * outgoing request row, resolves the adapter for the code through the factory delegate and sends.
 * It expects one output without errors and a stored message holding the formatted SNILS and the
 * person's third name.
 */
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Npgsql;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The other ZAGS requests: the adapter the module names by the object code builds the request
/// from the object's edit data, checks it against its own XSD and stores it for sending.
/// </summary>
public sealed partial class AdapterByObjectCodeTests
{
    /// <summary>
    /// The last two arguments are spliced into the two select lists, so a request type that needs
    /// an extra column (ags_type or member_type) gets it and the others add nothing.
    /// </summary>
    [Theory]
    [InlineData("ZAGS_BRAKZAKINF_REQ", "", "")]
    [InlineData("ZAGS_FATALINF_REQ", "", "")]
    [InlineData("ZAGS_PARENTINF_REQ", "", "")]
    [InlineData("ZAGS_PERNAMEINF_REQ", "", "")]
    [InlineData("ZAGS_NALZAPAKT_REQ", ", '02' as ags_type", "")]
    [InlineData("ZAGS_ROGDINF_REQ", "", ", '2' as member_type")]
    public async Task ZagsRequest_IsBuiltCheckedAndStored(string objCode, string requestColumns, string personColumns)
    {
        _db.Run(_db.Settings.DataBase, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "objects.sql")));
        _db.Run(_db.Settings.DataBase, "create function dbo.zags_edit(v_link text) returns setof refcursor language plpgsql as $$ declare c0 refcursor; c1 refcursor; begin" +
            $" open c0 for select 'r-1' as req_id, '1' as norm_code, 'Запрос суда' as base_doc{requestColumns}; return next c0;" +
            " open c1 for select 'd-1' as doc_id, 'Иванов' as fm, 'Иван' as im, 'Иванович' as ot, timestamp '1980-01-02' as birth_date," +
            $" '11223344595' as snils, '77' as region{personColumns}; return next c1; end $$;" +
            "insert into dbo.sys_objects (obj_code, edit_proc) values (@obj, 'dbo.zags_edit');" +
            "insert into dbo.sys_object_tables (obj_code, orders, name) values (@obj, 1, 't0'), (@obj, 2, 't1');", new NpgsqlParameter("obj", objCode));
        // The new row's link, read back as text, is what SendRequestAsync receives in Links.
        var link = _db.Run(_db.Settings.DataBase, "insert into dbo.smev_3_out_request (env_type) values (0) returning link")!.ToString()!;
        // A child scope adds a null logger factory for this send only, leaving the shared
        // container unchanged.
        using var scope = _container.BeginLifetimeScope(b => b.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance));

        // GetSmev3Adapter is a delegate: calling it with the object code gives the adapter, whose
        // send then reads the edit data for the link.
        var result = await scope.Resolve<GetSmev3Adapter>()(objCode).SendRequestAsync(new SendRequestArgs { DataSource = _dataSource, ObjCode = objCode, Links = new() { link } }, default);

        var outData = Assert.Single(result.OutDatas);
        Assert.False(outData.HasErrors, string.Join("; ", outData.Errors));
        // The query has no filter, so it depends on the table holding only the row inserted above.
        var content = (string)_db.Run(_db.Settings.DataBase, "select message_primary_content from dbo.smev_3_out_request")!;
        // Worked example: the eleven digits 11223344595 must be written as 112-233-445 95, in
        // three groups of three, a space, then the last two.
        Assert.Contains("СНИЛС=\"112-233-445 95\"", content);
        Assert.Contains("Иванович<", content);
    }
}
