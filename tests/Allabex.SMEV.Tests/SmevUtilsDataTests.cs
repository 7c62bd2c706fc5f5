/*
 * Checks helpers for default values, SQL text, row trimming and maximum search, hex image strings,
 * decimal facets of an XSD and XML validation with and without a schema.
 */
using System.Data;
using System.Xml.Linq;
using Allabex.Smev.Utils.Utils;

namespace Allabex.SMEV.Tests;

/// <summary>
/// The data, SQL text, image and schema helpers of 013's Allabex.Smev.Utils.Utils.
/// </summary>
public class SmevUtilsDataTests
{
    private const string Envelope = "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body/></s:Envelope>";

    [Fact]
    public void DateDefaultAndNullSqlValue_AreGivenWithoutThrowing()
    {
        Assert.Equal(default(DateTime), TypeUtils.GetDefaultValue<DateTime>());
        // A null value becomes the SQL literal "null".
        Assert.Equal("null", TypeUtils.ToSqlValue(null!));
    }

    [Fact]
    public void RowData_NullStringStaysNullOnTrimAndLatestDateRowIsFound()
    {
        var table = new DataTable();
        table.Columns.Add("name");
        table.Columns.Add("date", typeof(DateTime));
        var row = table.Rows.Add(" a ", new DateTime(2020, 5, 1));
        var latest = table.Rows.Add(DBNull.Value, new DateTime(2023, 1, 2));

        // Trims changes string columns in place; the DBNull name of the second row stays DBNull.
        row.Trims();
        latest.Trims();

        Assert.Equal("a", row["name"]);
        Assert.Equal(DBNull.Value, latest["name"]);
        // FindRowByMax returns the row instance itself: the 2023 date beats the 2020 one.
        Assert.Same(latest, table.FindRowByMax("date"));
    }

    [Fact]
    public void SqlImg_BytesComeBackAsWrittenWithOrWithoutPrefix()
    {
        var png = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        Assert.Equal(png, SqlByteArray.SqlImgToByteArray(SqlByteArray.ByteArrayToSqlImg(png)));
        // The hex text is also read with a "0x" prefix and gives the same four bytes.
        Assert.Equal(png, SqlByteArray.SqlImgToByteArray("0x89504E47"));
    }

    [Fact]
    public void DecimalDescriptions_AreFoundUnderAnyPrefixOfTheSchemaNamespace()
    {
        var schema = XDocument.Parse("<xsd:schema xmlns:xsd='http://www.w3.org/2001/XMLSchema'><xsd:element name='T'><xsd:complexType><xsd:sequence>" +
            "<xsd:element name='SUM'><xsd:simpleType><xsd:restriction base='xsd:decimal'><xsd:totalDigits value='10'/><xsd:fractionDigits value='2'/>" +
            "</xsd:restriction></xsd:simpleType></xsd:element></xsd:sequence></xsd:complexType></xsd:element></xsd:schema>");

        // The decimal element SUM inside element T is found under the xsd prefix, with its
        // totalDigits 10 and fractionDigits 2 as strings.
        var description = Assert.Single(schema.GetDecimalDescriptions());

        Assert.Equal(("T", "SUM", "10", "2"), (description.TableName, description.ColumnName, description.TotalDigits, description.FractionDigits));
    }

    [Fact]
    public void XmlValidator_AFaultySchemaFailsOnlyItsOwnValidator()
    {
        // The foo attribute is not allowed on xs:element, so this validator fails; the later
        // validator with no schema still passes.
        using (var faulty = new XmlValidator(Envelope, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a' foo='1'/></xs:schema>"))
            Assert.False(faulty.Validate());

        using var valid = new XmlValidator(Envelope);
        Assert.True(valid.Validate());
    }
}
