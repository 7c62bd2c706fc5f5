/*
 * Tests the XML serialization extensions on two small IXml types. Person has its own namespace,
 * prefix and XSD; Shelf has an object-typed member, so it must declare Person as an extra type.
 * Round trips go through strings and XmlElements, validation happens only when an XSD list is
 * passed, and two enums test the mapping between members and XmlEnum names.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Tests;

[XmlRoot(Namespace = Ns)]
public class Person : IXml
{
    public const string Ns = "urn://test/person";
    /// <summary>
    /// Passed in the XSD list to DeserializeFromXmlElement to turn on validation.
    /// </summary>
    public const string Xsd = "res://Allabex.SMEV.XML.Tests/Resources/person.xsd";
    public string Name { get; set; }
    public int Age { get; set; }
    /// <summary>
    /// Binds prefix p to Ns, which gives the p:Person start tag with its xmlns:p checked below.
    /// </summary>
    [XmlIgnore] public XmlSerializerNamespaces Namespaces => new(new[] { new XmlQualifiedName("p", Ns) });
    [XmlIgnore] public List<Type> ExtraTypes => new();
    /// <summary>
    /// The parameterless form delegates to the encoding overload with the library's UTF-8 encoding.
    /// </summary>
    public string ToXmlString() => ToXmlString(EncodingExtension.UTF8);
    public string ToXmlString(Encoding encoding) => this.SerializeToXmlString(encoding);
    public XmlElement ToXmlElement() => this.SerializeToXmlElement();
}

[XmlRoot(Namespace = Person.Ns)]
public class Shelf : IXml
{
    public object Item { get; set; }
    [XmlIgnore] public XmlSerializerNamespaces Namespaces => new();
    /// <summary>
    /// Item is typed object, so the serializer has to be told about Person before it can write one
    /// there.
    /// </summary>
    [XmlIgnore] public List<Type> ExtraTypes => new() { typeof(Person) };
    public string ToXmlString() => ToXmlString(EncodingExtension.UTF8);
    public string ToXmlString(Encoding encoding) => this.SerializeToXmlString(encoding);
    public XmlElement ToXmlElement() => this.SerializeToXmlElement();
}

/// <summary>
/// Red and Green have explicit XML names, while Blue has none and keeps its member name. Their
/// values are Red 0, Green 2 and Blue 3.
/// </summary>
public enum Color { [XmlEnum("red")] Red, [XmlEnum("dark-green")] Green = 2, Blue }
/// <summary>
/// Rot is 0, Gruen 1 and Gelb 2. ConvertTo pairs members by number, so Green (2) becomes Gelb and
/// Red (0) becomes Rot.
/// </summary>
public enum Colour { Rot, Gruen, Gelb }

public class SmevXmlTests
{
    [Fact]
    public void Serializes_to_string_with_own_prefix_and_back()
    {
        var xml = new Person { Name = "Ivan", Age = 40 }.ToXmlString();

        Assert.StartsWith("<p:Person xmlns:p=\"urn://test/person\">", xml);
        var back = xml.DeserializeFromXmlString<Person>();
        Assert.Equal(("Ivan", 40), (back.Name, back.Age));
    }

    [Fact]
    public void Serializes_member_of_a_declared_extra_type()
    {
        var shelf = new Shelf { Item = new Person { Name = "Ivan", Age = 40 } };

        Assert.Contains("Ivan", shelf.ToXmlString());
        // InnerText joins the texts of the Person's Name and Age, giving "Ivan40".
        Assert.Equal("Ivan40", shelf.ToXmlElement().InnerText);
    }

    [Fact]
    public void Deserializes_element_validated_against_embedded_xsd()
    {
        var element = new Person { Name = "Ivan", Age = 40 }.ToXmlElement();

        // Passing the XSD list turns on validation, which a complete Person passes.
        var back = element.DeserializeFromXmlElement<Person>(null, new[] { Person.Xsd });

        Assert.Equal(40, back.Age);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Invalid_element_fails_only_when_xsd_given(bool validate)
    {
        var doc = new XmlDocument();
        // The document holds only Age; the XSD rejects it, but without the XSD Age 5 is read.
        doc.LoadXml("<Person xmlns='urn://test/person'><Age>5</Age></Person>");
        var xsds = validate ? new[] { Person.Xsd } : null;

        var read = () => doc.DocumentElement.DeserializeFromXmlElement<Person>(null, xsds);

        // The validation error arrives wrapped in an InvalidOperationException, because
        // XmlSerializer wraps errors raised while reading.
        if (validate) Assert.IsType<System.Xml.Schema.XmlSchemaValidationException>(Assert.Throws<InvalidOperationException>(read).InnerException);
        else Assert.Equal(5, read().Age);
    }

    [Fact]
    public void Maps_enum_to_xml_enum_name_and_back()
    {
        Assert.Equal("red", Color.Red.GetXmlEnumValueByEnumValue());
        Assert.Equal("Blue", Color.Blue.GetXmlEnumValueByEnumValue());
        // The reverse lookup ignores case, so DARK-GREEN matches dark-green.
        Assert.Equal(Color.Green, "DARK-GREEN".GetEnumValueByXmlEnumValue<Color>());
        Assert.Equal(new[] { Colour.Gelb, Colour.Rot }, new[] { Color.Green, Color.Red }.ConvertTo<Color, Colour>());
    }

    [Fact]
    public void Xml_enum_lookup_rejects_empty_and_unknown_names()
    {
        // An empty string gives null for a nullable target; a blank string throws
        // ArgumentNullException.
        Assert.Null("".GetEnumValueByXmlEnumValue<Color?>());
        Assert.Throws<ArgumentNullException>(() => " ".GetEnumValueByXmlEnumValue<Color>());
        // "green" is the member name but not the XML name dark-green, so it is rejected; this
        // lookup, and the undefined value 7 on the next line, throw a plain Exception, which
        // Assert.Throws requires exactly.
        Assert.Throws<Exception>(() => "green".GetEnumValueByXmlEnumValue<Color>());
        Assert.Throws<Exception>(() => ((Color)7).GetXmlEnumValueByEnumValue());
    }
}
