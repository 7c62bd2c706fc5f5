/*
 * Tests the Smeta save path against a live PostgreSQL database from the SmetaDatabase fixture.
 * Each database test creates its own tables and SQL functions, registers a save function in
 * dbo.sys_objects, runs an adapter and then checks the rows written or the data returned. The
 * fixture is a class fixture, so every test in the class shares one database, and objects one test
 * creates stay visible to the others. The culture test calls the insert-script writer directly and
 * needs no database.
 */
using Xunit;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Adapters;

namespace Allabex.Smeta.Tests;

public class SaveDataTests : IClassFixture<SmetaDatabase>
{
    /// <summary>
    /// The fixture instance xunit passes to each test of this class; every test reaches the same
    /// database through it.
    /// </summary>
    private readonly SmetaDatabase m_db;

    public SaveDataTests(SmetaDatabase db)
    {
        m_db = db;
    }

    // NewDictionaryAdapter: the record is saved first, then the duplicate check's RESULT (1: unique) reaches the visibility procedure.
    [Fact]
    public async Task NewRecordIsSavedCheckedAndShown()
    {
        // The check function gives 0 when any code occurs more than once, and otherwise passes its
        // incoming result through. The visibility function updates rows only when it receives 1. A
        // second save of the same code therefore switches the result from 1 to 0.
        await m_db.ExecuteAsync("""
            create table dbo.dict_units (code varchar(20), visible int not null default 0);
            create function dbo.dict_units_save(v_link text, v_data text) returns text language sql as
              $$ insert into dbo.dict_units (code) select r->>'code' from json_array_elements(v_data::json->'dict_units') r; select null::text $$;
            insert into dbo.sys_objects (obj_code, save_proc) values ('DICT_UNITS', 'dbo.dict_units_save');
            create function dbo.XK_CHECK_DOUBLE_DICT(v_obj_code varchar, v_table_name varchar, inout v_result int) language plpgsql as $$ begin
              execute format('select case when count(*) > count(distinct code) then 0 else %s end from dbo.%I', v_result, v_table_name) into v_result; end $$;
            create function dbo.XA_SET_VISIBLE_DICT_REC(v_obj_code varchar, v_table_name varchar, inout v_result int) language plpgsql as $$ begin
              if v_result = 1 then execute format('update dbo.%I set visible = 1', v_table_name); end if; end $$;
            """);
        var adapter = new NewDictionaryAdapter(m_db.Context, null, null, null, null, null, new SaveDocumentAdapter(m_db.Context));

        // First save: the table holds one "kg", so count(*) 1 equals count(distinct) 1. The check
        // keeps the result 1, the row is marked visible, and the returned value is "1".
        Assert.Equal("1", (await adapter.GetRecordLink(NewRecord("kg"))).Value);
        Assert.Equal(1L, await m_db.ScalarAsync("select count(*) from dbo.dict_units where code = 'kg' and visible = 1"));
        // Second save inserts another "kg", so count(*) 2 is greater than count(distinct) 1. The
        // check gives 0, the visibility function changes nothing, and the returned value is "0".
        Assert.Equal("0", (await adapter.GetRecordLink(NewRecord("kg"))).Value);
    }

    // SmetaOperationAdapter.SaveProvod: the postings are written first, so the summary procedure reads them; its table comes back as HTML with the data.
    [Fact]
    public async Task SavedPostingsAreSummed()
    {
        // The save function stores each element of the PROVOD array under link_doc = the link cast
        // to int, and returns the link. The summary function sums summa for that link. With link
        // "7" and rows 10 and 2.5, the total is 12.5.
        await m_db.ExecuteAsync("""
            create table dbo.oper_prov (link_doc int, summa numeric);
            create function dbo.oper_prov_save(v_link text, v_data text) returns text language sql as
              $$ insert into dbo.oper_prov select v_link::int, (r->>'summa')::numeric from json_array_elements(v_data::json->'PROVOD') r; select v_link $$;
            insert into dbo.sys_objects (obj_code, save_proc) values ('OPER_PROV', 'dbo.oper_prov_save');
            create function dbo.doc_oper_prov_s_s(v_link varchar, v_objcode varchar, v_rid uuid) returns table (total numeric) language sql as
              $$ select sum(summa) from dbo.oper_prov where link_doc = v_link::int $$;
            """);
        var table = new System.Data.DataTable("PROVOD");
        table.Columns.Add("summa", typeof(decimal));
        table.Rows.Add(10m);
        table.Rows.Add(2.5m);
        var data = new System.Data.DataSet();
        data.Tables.Add(table);
        // The link "7" reaches the save function as v_link and the summary function as v_link. The
        // rows written are therefore exactly the rows that get summed.
        var identifier = new DocumentSaveIdentifier("OPER_PROV", "7") { DocumentEditOutcome = new DocumentEditOutcome { Data = data } };

        var result = await new SmetaOperationAdapter(m_db.Context, null, null, null, null, null, new SaveDocumentAdapter(m_db.Context)).SaveProvod(identifier);

        // The sum 10 + 2.5 = 12.5 comes back as a decimal in the first row's total column, in the
        // first table of the returned DataSet.
        Assert.Equal(12.5m, ((System.Data.DataSet)result.Data).Tables[0].Rows[0]["total"]);
        Assert.Contains("12.5", result.HtmlCode);
    }

    // AdapterUtils.ToInsertScript: a fractional double is written with a dot under a culture whose decimal separator is a comma.
    [Fact]
    public void DoubleIsWrittenWithADotUnderACommaCulture()
    {
        var table = new System.Data.DataTable("t");
        table.Columns.Add("v", typeof(double));
        table.Rows.Add(12.5);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The ru-RU culture uses a comma as its decimal separator. Formatting that follows the
        // current culture would produce "12,5", so the assert shows the script does not.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try
        {
            Assert.Contains("VALUES(12.5)", Allabex.Smeta.DomainObjects.Utils.AdapterUtils.ToInsertScript(table, "#t", "yyyyMMdd", false, default)[0]);
        }
        finally
        {
            // The restore sits in finally, so a failing assert cannot leave the thread's culture
            // changed for tests that run later on it.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Builds a save identifier for DICT_UNITS with a null link and one row holding the given code.
    /// The table and its order-1 alias are both named dict_units. That is the JSON key the save
    /// function reads and the table name the check and visibility functions query in the first
    /// test.
    /// </summary>
    private static DocumentSaveIdentifier NewRecord(string code)
    {
        var table = new System.Data.DataTable("dict_units");
        table.Columns.Add("code", typeof(string));
        table.Rows.Add(code);
        var data = new System.Data.DataSet();
        data.Tables.Add(table);
        return new DocumentSaveIdentifier("DICT_UNITS", null)
        {
            DocumentEditOutcome = new DocumentEditOutcome { Data = data },
            Aliases = new ObjectAliases { Aliases = { new ObjectAliases.Alias { Order = 1, Name = "dict_units" } } }
        };
    }
}
