/*
 * Data classes for a tree whose public fields and NodeType property describe each node and its
 * children. AppNode presets the type "APP" and either a CSS icon class or an icon URL.
 */
using System.Collections.Generic;

namespace Allabex.UpdateService.VMO
{
    public class TreeNode
    {
        public string id;
        public string text;
        public string icon;
        public string iconCls;
        public bool expanded;
        public bool leaf;
        public string NodeType { get; set; }
        /// <summary>
        /// Starts as an empty list, so a node is never left with null children.
        /// </summary>
        public List<TreeNode> children = new List<TreeNode>();
    }

    public class AppNode : TreeNode
    {
        public AppNode(string appName) 
        {
            this.NodeType = "APP";
            this.text = appName;
            this.iconCls = "ico_app";
        }

        public AppNode(string appName, string iconUrl)
            :this(appName)
        {
            // The icon class is cleared so that the icon URL is used instead.
            this.iconCls = "";
            this.icon = iconUrl;
        }
    }
}
