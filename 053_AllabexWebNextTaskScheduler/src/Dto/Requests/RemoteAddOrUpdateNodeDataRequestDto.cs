using System.Collections.Generic;
using Allabex.WebNext.TaskScheduler.Models;

namespace Allabex.WebNext.TaskScheduler.Dto.Requests
{
    /// <summary>
    /// Tasks to add to a category of the scheduler or to change.
    /// </summary>
    public class RemoteAddOrUpdateNodeDataRequestDto
    {
        public int ParentLink { get; set; }

        public List<TaskData> Nodes { get; set; } = new List<TaskData>();

        public bool IsCreate { get; set; }
    }
}
