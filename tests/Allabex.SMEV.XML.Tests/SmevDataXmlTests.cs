/*
 * Checks that SMEV 3 data classes serialize under their schema element, attribute and enum names,
 * and that some optional members appear or vanish as expected. Xml serializes with an empty
 * namespace set and returns the outer XML for substring checks. Shade tests how the XML enum
 * lookup helpers handle an enum alias.
 */
using System.Text;
using System.Xml.Serialization;
using Allabex.SMEV.XML.Data.XML.Smev3.FNS.INN.v4_0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.Extract_v02_Smev;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;

namespace Allabex.SMEV.XML.Tests;

/// <summary>
/// Pale takes Light's numeric value, so the two members cannot be told apart at runtime; [XmlEnum]
/// with no name keeps the member name as the XML value.
/// </summary>
public enum Shade { [XmlEnum] Light, Pale = Light, Dark }

/// <summary>The SMEV 3 data classes of 016 written and read under the names and values of their schemas.</summary>
public class SmevDataXmlTests
{
    private static string Xml<T>(T obj) => obj.SerializeToXmlElement(new XmlSerializerNamespaces()).OuterXml;

    [Fact]
    public void Request_parts_use_the_schema_names_and_values()
    {
        // The Latin-named OGRNCompany is written as the Cyrillic attribute ОГРН.
        Assert.Contains("ОГРН=\"1027700000000\"", Xml(new FNSInnGroup_v4_0_1.СведЮЛ { OGRNCompany = "1027700000000" }));
        // requestType is written with the value sendDocuments even though the object is freshly
        // created.
        Assert.Contains(">sendDocuments</requestType>", Xml(new TRequestDocuments_v0_12.TRequestDocuments()));
        Assert.Contains(">postalDelivery<", Xml(RequestEGRN_v026.DRequestEGRNReceivingMethod.PostalDelivery));
        // A list property becomes an idPayers wrapper that holds one idPayer element per item.
        Assert.Contains("><idPayer>p1</idPayer></idPayers>", Xml(new TDocument_v0_1.TPaymentDocument { IDPayers = new List<string> { "p1" } }));

        var project = "<SurveyingProject><type_boundary><code>1</code></type_boundary></SurveyingProject>".DeserializeFromXmlString<ExtractAboutZonesV02.SurveyingProject>();
        Assert.Equal("1", project.TypeBoundary.Code);
    }

    [Fact]
    public void Optional_request_flags_are_written_as_set()
    {
        // An explicit false is written out, not omitted.
        Assert.Contains(">false</signature>", Xml(new RequestEGRN_v0_18.TRequestDataAction { Signature = false }));
        Assert.Contains(">false</mark>", Xml(new TObject_v0_1.TSomeObjectNote { Mark = false }));
        // An unset createDate is left out entirely.
        Assert.DoesNotContain("createDate", Xml(new TKUVD_v0_18.TAuthorSubject()));
        // The date is written without a time part.
        Assert.Contains(">2024-03-05</fileCreationDate>", Xml(new TDocument_v0_1.TAttachmentFile { FileCreationDate = new DateTime(2024, 3, 5) }));
    }

    [Fact]
    public void Xml_string_has_no_byte_order_mark_and_enum_aliases_map()
    {
        // An ordinal StartsWith on the root element means neither a byte order mark nor an XML
        // declaration comes before it.
        Assert.StartsWith("<p:Person", new Person { Name = "Ivan" }.ToXmlString(Encoding.UTF8), StringComparison.Ordinal);
        // Pale equals Light, so the lookup yields Light's value, and the lowercase "light" still
        // maps back.
        Assert.Equal("Light", Shade.Pale.GetXmlEnumValueByEnumValue());
        Assert.Equal(Shade.Light, "light".GetEnumValueByXmlEnumValue<Shade>());
    }
}
