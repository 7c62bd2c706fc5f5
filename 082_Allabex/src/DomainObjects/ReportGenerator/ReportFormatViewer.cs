using System;

namespace Allabex.Reports.DomainObjects.ReportGenerator
{
    /// <summary>
    /// Formats and viewers a print template offers, handed to the web client as they are.
    /// </summary>
    [Serializable]
    public class ReportFormatViewer
    {
    }
}
