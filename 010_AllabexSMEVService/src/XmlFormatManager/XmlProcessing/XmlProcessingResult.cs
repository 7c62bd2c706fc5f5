/*
 * The four outcomes returned by IXmlFormat.Processing. Successful is declared first, so it is the
 * enum's default value 0.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlProcessing
{
	public enum XmlProcessingResult
	{
		Successful,
		ProcessingChildElements,
		FormatNotFound,
		Fail,
	}
}
