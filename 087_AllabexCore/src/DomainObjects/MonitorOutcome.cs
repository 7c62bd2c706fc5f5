using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// The documents the monitor found new for the user since a stamp: their rows and the last stamp
    /// among them, which the next poll passes.
    /// </summary>
    [Serializable]
    public class MonitorOutcome : RelationalOutcome
    {
        public long Stamp { get; set; }
    }
}
