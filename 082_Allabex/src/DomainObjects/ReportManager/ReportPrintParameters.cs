using System;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Data-side parameters of a print, handed on to the print task service as they are.
    /// </summary>
    [Serializable]
    public class ReportPrintParameters
    {
    }
}
