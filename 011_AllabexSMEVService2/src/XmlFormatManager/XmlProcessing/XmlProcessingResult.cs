/*
 * Outcomes that XML format processing can report.
 */
namespace Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;

public enum XmlProcessingResult
{
    Successful,
    ProcessingChildElements,
    FormatNotFound,
    Fail,
    NotSupported
}
