using System.Text;
using System.Xml;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// XML element helpers of the SMEV services.
/// </summary>
public static class XmlElementExtension
{
    /// <summary>
    /// The element as text in the encoding (UTF-8 when null), without an XML declaration.
    /// </summary>
    public static string SerializeToXmlString(this XmlElement element, Encoding encoding)
    {
        encoding ??= EncodingExtension.UTF8;
        var settings = new XmlWriterSettings
        {
            Encoding = encoding,
            OmitXmlDeclaration = true,
            ConformanceLevel = ConformanceLevel.Fragment,
            Indent = false
        };
        using var memoryStream = new MemoryStream();
        using (var writer = XmlWriter.Create(memoryStream, settings))
        {
            element.WriteTo(writer);
        }

        return encoding.GetString(memoryStream.ToArray());
    }
}
