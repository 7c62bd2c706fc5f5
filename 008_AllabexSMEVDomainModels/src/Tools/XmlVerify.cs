/*
 * Serializes an IXml object, or takes XML text directly, validates it through XmlValidator and
 * packs the input, the schema names and any error texts into an XmlVerifyResult.
 */
using System.Text;
using Allabex.SMEV.XML.Serialization;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.DomainModels.Tools;

public class XmlVerify
{
    private readonly XmlValidator m_xmlValidator;

    public XmlVerify(XmlValidator xmlValidator)
    {
        m_xmlValidator = xmlValidator;
    }

    public XmlVerifyResult Verify(IXml xml, Encoding encoding, params string[] xsds)
    {
        if (xml == null)
        {
            throw new ArgumentNullException(nameof(xml));
        }

        if (encoding == null)
        {
            throw new ArgumentNullException(nameof(encoding));
        }

        // The chosen encoding only affects serialization; validation then runs on the resulting
        // string.
        var xmlString = Serializer.SerializeToXmlString(xml, encoding);
        return Verify(xmlString, xsds);
    }

    public XmlVerifyResult Verify(string xmlString, params string[] xsds)
    {
        var result = new XmlVerifyResult
        {
            XSD = xsds,
            XmlString = xmlString
        };

        var errors = m_xmlValidator.VerifyXmlString(xmlString, xsds);
        // Errors stays null when nothing failed, so callers should read HasErrors instead of
        // checking the list.
        if (errors != null && errors.Count != 0)
        {
            var messages = new List<string>(errors.Select(error => error.Text));
            result.Errors = messages;
        }

        return result;
    }
}
