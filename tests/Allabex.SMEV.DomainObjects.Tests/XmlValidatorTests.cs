using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.DomainModels.Tools;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// 008's XmlValidator: schema errors come back as the document template's errors.
/// </summary>
public class XmlValidatorTests
{
    // The template error names the line and position of the node the schema rejects.
    [Fact]
    public void SchemaErrorIsToldWithItsPosition()
    {
        var schemas = new XmlSchemaSet();
        schemas.Add(null, XmlReader.Create(new StringReader(
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a'><xs:complexType/></xs:element></xs:schema>")));
        var xml = XDocument.Parse("<a>\n<b/></a>", LoadOptions.SetLineInfo);

        var errors = new XmlValidator(NullLoggerFactory.Instance, () => new EodFileXml()).Verify(xml, schemas);

        Assert.Contains("(строка 2, позиция 2)", Assert.Single(errors).Text);
    }
}
