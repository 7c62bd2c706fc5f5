using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// The summary document a report is printed for, as the client sends it with the print; the
    /// callers only carry it.
    /// </summary>
    [Serializable]
    public class SummaryDocument
    {
    }
}
