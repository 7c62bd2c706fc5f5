using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// One part of a report's layout: a field the layout sorts by. The layout designer describes it to the client from its
    /// properties; no part shows them.
    /// </summary>
    [Serializable]
    public class ReportObjectSortField
    {
    }
}
