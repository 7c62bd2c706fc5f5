using System;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// Switches of a print task.
    /// </summary>
    [Serializable]
    public class PrintServiceFlags
    {
        /// <summary>
        /// The built files are kept as saved reports.
        /// </summary>
        public bool IsSavedReports { get; set; }

        /// <summary>
        /// The workbooks are removed once the task has sent its result.
        /// </summary>
        public bool DeleteBooks { get; set; }
    }
}
