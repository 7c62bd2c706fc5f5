/*
 * Four processing outcomes, numbered implicitly from Successful at 0 to Fail at 3.
 */
namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing
{
    public enum XmlProcessingResult
    {
        Successful,
        ProcessingChildElements,
        FormatNotFound,
        Fail
    }
}
