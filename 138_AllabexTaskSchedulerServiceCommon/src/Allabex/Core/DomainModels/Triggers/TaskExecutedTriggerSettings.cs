using System.Collections.Generic;

namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// Settings of a trigger that fires when other tasks have run.
    /// </summary>
    public class TaskExecutedTriggerSettings
    {
        /// <summary>The tasks to wait for: their names by link.</summary>
        public Dictionary<int, string> Tasks { get; set; } = new Dictionary<int, string>();
    }
}
