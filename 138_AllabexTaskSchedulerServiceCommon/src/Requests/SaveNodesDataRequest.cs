using System.Collections.Generic;

namespace Allabex.TaskSchedulerService.Common.Requests
{
    /// <summary>
    /// Nodes to add to the task tree or to change in it.
    /// </summary>
    public class SaveNodesDataRequest
    {
        public SaveNodesDataRequest()
        {
        }

        public SaveNodesDataRequest(List<SaveNodeDataRequest> nodes)
        {
            Nodes = nodes;
        }

        public List<SaveNodeDataRequest> Nodes { get; set; } = new List<SaveNodeDataRequest>();
    }
}
