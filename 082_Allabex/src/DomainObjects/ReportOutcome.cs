using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// A report opened for the user: its settings, handed on with a print.
    /// </summary>
    [Serializable]
    public class ReportOutcome
    {
    }
}
