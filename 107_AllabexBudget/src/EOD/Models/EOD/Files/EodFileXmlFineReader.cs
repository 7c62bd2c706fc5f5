using Allabex.Core.EOD.Models.EOD.Files;

namespace Allabex.Budget.EOD.Models.EOD.Files
{
    /// <summary>
    /// The EOD file format of the XML files that document recognition (FineReader) produces.
    /// </summary>
    public class EodFileXmlFineReader : EODFile
    {
    }
}
