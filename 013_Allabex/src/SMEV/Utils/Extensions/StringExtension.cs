using System.Xml;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// String helpers of the SMEV services.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// Whether the string holds the value, compared ordinally ignoring case.
    /// </summary>
    public static bool ContainsOIC(this string value, string part)
    {
        return value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <summary>
    /// The XML text with an XML declaration naming the encoding at its start; a declaration already
    /// there is replaced. Text that is not XML is returned as it is.
    /// </summary>
    public static string AddXmlDeclaration(this string xml, System.Text.Encoding encoding)
    {
        if (!xml.IsXmlString(out var document))
            return xml;

        if (document.FirstChild is XmlDeclaration declaration)
            document.RemoveChild(declaration);
        var content = document.OuterXml;
        return $"<?xml version=\"1.0\" encoding=\"{(encoding ?? System.Text.Encoding.UTF8).WebName}\"?>" + content;
    }

    /// <summary>
    /// The string without the encoding's preamble (byte order mark) read in as characters at its
    /// start.
    /// </summary>
    public static string RemoveEncodingPreamble(this string value, System.Text.Encoding encoding)
    {
        if (string.IsNullOrEmpty(value))
            return value;

        var preamble = encoding.GetString(encoding.GetPreamble());
        if (preamble.Length > 0 && value.StartsWith(preamble, StringComparison.Ordinal))
            return value.Substring(preamble.Length);
        return value;
    }

    /// <summary>
    /// Whether the string is a well-formed XML document; the parsed document is given out (null
    /// when it is not XML).
    /// </summary>
    public static bool IsXmlString(this string value, out XmlDocument document)
    {
        document = null;
        if (string.IsNullOrWhiteSpace(value))
            return false;

        var doc = new XmlDocument { PreserveWhitespace = true };
        try
        {
            doc.LoadXml(value);
        }
        catch (XmlException)
        {
            return false;
        }

        document = doc;
        return true;
    }
}
