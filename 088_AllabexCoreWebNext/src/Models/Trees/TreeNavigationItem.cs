using Allabex.Core.DomainObjects.Nodes;
using Newtonsoft.Json;

namespace Allabex.Core.WebNext.Models.Trees;

/// <summary>
/// Trees the web client edits (a report's tree of items): nodes carrying their navigation item, their
/// parent and whether the client changed them.
/// </summary>
public static class TreeNavigationItem
{
    /// <summary>
    /// A node of the edited tree.
    /// </summary>
    public class WebAccessNode
    {
        public string text { get; set; }

        public string qtip { get; set; }

        public string iconCls { get; set; }

        public bool leaf { get; set; }

        /// <summary>
        /// Whether the node was changed since the tree was loaded (and must be saved).
        /// </summary>
        public bool changed { get; set; }

        public bool @checked { get; set; }

        /// <summary>
        /// The item of the node: its link, the link of its parent (SelfLink), name, image and access.
        /// </summary>
        public NavigationItem INode { get; set; }

        public List<WebAccessNode> children { get; set; }

        public WebAccessNode parent { get; set; }

        /// <summary>
        /// A copy of the node with copies of its item, children and parent.
        /// </summary>
        public WebAccessNode DeepCopy()
        {
            return JsonConvert.DeserializeObject<WebAccessNode>(JsonConvert.SerializeObject(this));
        }
    }
}
