/*
 * Adds the request element name with its namespace to XmlElements, pairing it with
 * ExtractPropertyRegister_XmlFormat through the base type argument.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSTELEKOM;

public class KxfExtractPropertyRegister : KnownXmlFormat<ExtractPropertyRegister_XmlFormat>
{
    public KxfExtractPropertyRegister()
    {
        XmlElements.Add("request", "urn://rostelekom.ru/ExtractPropertyRegister/1.0.2");
    }
}
