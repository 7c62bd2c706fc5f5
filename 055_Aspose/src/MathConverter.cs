/*
 * Static entry points for OfficeMath conversion; the private constructor blocks instances. Each
 * parse call builds a new OfficeMathParser for the given document and warning callback, reading
 * either a markup string or a reader. Export calls pass their flags through to OfficeMathWriter
 * unchanged.
 */
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using Aspose.Words;
using Aspose.Words.Layout;
using Aspose.Words.Math;

internal sealed class MathConverter
{
	private MathConverter()
	{
	}

	internal static OfficeMath ParseMath(string markup, Document document, IWarningCallback warningCallback)
	{
		OfficeMathParser parser = new OfficeMathParser(document, warningCallback);
		return parser.method_0(markup);
	}

	internal static OfficeMath ParseMathFromReader(MarkupReaderBase reader, Document document, IWarningCallback warningCallback)
	{
		OfficeMathParser parser = new OfficeMathParser(document, warningCallback);
		return parser.method_1(reader);
	}

	internal static string ExportText(OfficeMath officeMath, bool flag)
	{
		return OfficeMathWriter.smethod_0(officeMath, flag);
	}

	internal static MemoryStream ExportStream(OfficeMath officeMath, bool flag1, bool flag2)
	{
		return OfficeMathWriter.smethod_1(officeMath, flag1, flag2);
	}
}
