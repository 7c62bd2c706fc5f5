using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Lines of the protocol a print or a build of a report writes.
    /// </summary>
    [Serializable]
    public class Protocol : List<string>
    {
    }
}
