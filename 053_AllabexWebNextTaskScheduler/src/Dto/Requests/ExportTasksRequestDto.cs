using System.Collections.Generic;

namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// Tasks of a category to export (all of them when none is given).
    /// </summary>
    public class ExportTasksRequestDto
    {
        public int CategoryLink { get; set; }

        public List<int> TasksLink { get; set; } = new List<int>();
    }
}
