using System.Collections.Generic;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The user's rights on a report: for each status (its link) whether he may set the report to it.
    /// </summary>
    public class FormRight
    {
        public Dictionary<int, bool> Statuses { get; set; } = new Dictionary<int, bool>();
    }
}
