/*
 * Covers two data paths. XsdSchema turns a compiled schema element into a DataSet, validates that
 * data against the schema's rules and produces a save script. The first test checks a required
 * field, a negative decimal within the digit limits, and that two equal rows are both kept.
 * TasksModuleAdapter reads link groups from the database named in the command arguments rather
 * than from its own. The second test checks that the links are returned and then gone from
 * dbo.sys_links.
 */
using System.Data;
using System.Xml;
using System.Xml.Schema;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.Smev.DomainObjects.Data;
using Allabex.Smev.DomainObjects.Utils;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Data;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The request data of an application saved by its XSD schema, and the link lists of the task module.
/// </summary>
public sealed class SmevDataJobTests
{
    /// <summary>
    /// A repeating person element with a required NAME, an optional NOTE, and a SUM of at most four
    /// digits with two after the point; -12.34 fits both limits.
    /// </summary>
    private const string Xsd = """
        <xs:schema xmlns:xs="http://www.w3.org/2001/XMLSchema">
          <xs:element name="come"><xs:complexType><xs:choice maxOccurs="unbounded">
            <xs:element name="person"><xs:complexType><xs:sequence>
              <xs:element name="NAME" type="xs:string" />
              <xs:element name="NOTE" type="xs:string" minOccurs="0" />
              <xs:element name="SUM"><xs:simpleType><xs:restriction base="xs:decimal">
                <xs:totalDigits value="4" /><xs:fractionDigits value="2" /></xs:restriction></xs:simpleType></xs:element>
            </xs:sequence></xs:complexType></xs:element>
          </xs:choice></xs:complexType></xs:element>
        </xs:schema>
        """;

    [Fact]
    public void SaveScript_TwoEqualRowsWithAnOptionalNullAndANegativeSumAreValidAndBothInserted()
    {
        var set = new XmlSchemaSet();
        set.Add(XmlSchema.Read(new XmlTextReader(new StringReader(Xsd)), null)!);
        set.Compile();
        // The schema's single global element, come, serves as the root of the generated data.
        var schema = new XsdSchema(set.GlobalElements.Values.Cast<XmlSchemaElement>().Single());
        var data = schema.GenerateData();
        // Values are given in the order NAME, NOTE, SUM; a null NOTE is valid because that element
        // is optional.
        data.Tables["person"]!.Rows.Add("Иванов", null, -12.34m);
        data.Tables["person"]!.Rows.Add("Иванов", null, -12.34m);

        Assert.True(schema.Validate(data));
        // AllowDBNull has to be lifted first, or the DataTable would reject the null before schema
        // validation sees it.
        data.Tables["person"]!.Columns["NAME"]!.AllowDBNull = true;
        data.Tables["person"]!.Rows[1]["NAME"] = DBNull.Value;
        Assert.False(schema.Validate(data));
        // Restored so the script is built from two equal, valid rows.
        data.Tables["person"]!.Rows[1]["NAME"] = "Иванов";

        var script = data.GetSaveScript(schema, false);
        // The second row joins the first through UNION ALL, so equal rows are not collapsed as
        // plain UNION would do.
        Assert.Contains("-12.34 UNION ALL \nSELECT 'Иванов',", script);
    }

    [Fact]
    public async Task DataGroups_LinksAreRemovedFromTheDatabaseOfTheRequest()
    {
        using var db = new SmevDb();
        // Gives the test database a groups function that returns the links of one rid from
        // dbo.sys_links, ordered by link.
        db.Run(db.Settings.DataBase, "create function dbo.smev_data_groups_get(v_rid uuid) returns table (link text)" +
            " language sql as $$ select l.link from dbo.sys_links l where l.rid = v_rid order by 1 $$;");
        // The adapters work on the service's main database; the request names the SMEV database.
        var main = (ConnectionSettings)db.Settings.Clone();
        main.DataBase = "postgres";
        var context = new AdapterContext(new DataSource(main), new DbAccessProvider());
        var adapter = new TasksModuleAdapter(context, new HtmlReportAdapter(context), new SettingsAdapter(context),
            new ObjSettingsAdapter(context), new BaseDataAdapter(context), new KsDbClientFactory(new DbAccessProvider()));

        // Links '3' and '5' go in, and the rows that come back must hold the same links in the
        // same order.
        var result = await adapter.GetDataGroupsAsync(new CommandArguments(db.Settings), new() { "3", "5" }, default);

        Assert.Equal(new object[] { "3", "5" }, ((DataSet)result).Tables[0].Rows.Cast<DataRow>().Select(row => row["link"]));
        // count(*) returns a PostgreSQL bigint, hence 0L; an empty table shows the adapter removed
        // the links it read.
        Assert.Equal(0L, db.Run(db.Settings.DataBase, "select count(*) from dbo.sys_links"));
    }
}
