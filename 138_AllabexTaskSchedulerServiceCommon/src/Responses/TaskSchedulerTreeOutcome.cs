using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Tree;
using Allabex.TaskSchedulerService.Common.Tasks;
using Newtonsoft.Json;

namespace Allabex.TaskSchedulerService.Common.Responses
{
    /// <summary>
    /// The scheduler's task tree as the service sends it: its nodes, each before its children, joined
    /// into a tree again by their parent links.
    /// </summary>
    public class TaskSchedulerTreeOutcome
    {
        public TaskSchedulerTreeOutcome()
        {
        }

        public TaskSchedulerTreeOutcome(ITree<NodeData> tree)
        {
            Nodes = tree.AllNodes.Select(node => node.Data).ToList();
        }

        public List<NodeData> Nodes { get; set; } = new List<NodeData>();

        [JsonIgnore]
        public ITree<NodeData> Tree
        {
            get
            {
                var tree = NodeTree<NodeData>.Provider.NewTree();
                var added = new Dictionary<int, INode<NodeData>>();
                foreach (var data in Nodes)
                {
                    var node = data.ParentLink != 0 && added.TryGetValue(data.ParentLink, out var parent)
                        ? parent.AddChild(data)
                        : tree.AddChild(data);
                    added[data.Link] = node;
                }
                return tree;
            }
        }
    }
}
