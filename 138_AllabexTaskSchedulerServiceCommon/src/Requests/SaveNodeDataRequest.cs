using Allabex.TaskSchedulerService.Common.Tasks;

namespace Allabex.TaskSchedulerService.Common.Requests
{
    /// <summary>
    /// A node to add to the task tree or to change in it.
    /// </summary>
    public class SaveNodeDataRequest
    {
        public SaveNodeDataRequest()
        {
        }

        public SaveNodeDataRequest(NodeData nodeData, bool isCreate)
        {
            NodeData = nodeData;
            IsCreate = isCreate;
        }

        public NodeData NodeData { get; set; }

        /// <summary>The node is new (else it replaces the node with its link).</summary>
        public bool IsCreate { get; set; }
    }
}
