using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// The layout designed for a report variant; the callers read only whether a variant has one.
    /// </summary>
    [Serializable]
    public class ReportObjectMaket
    {
    }
}
