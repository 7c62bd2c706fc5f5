using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A navigation item (navigator node, menu item, toolbar button, bookmark).
    /// </summary>
    [Serializable]
    public class NavigationItem : INavigationItem, ITreeItem
    {
        public string Link { get; set; }

        public string SelfLink { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string RelID { get; set; }

        public string PluginName { get; set; }

        public string PluginParams { get; set; }

        public string Image { get; set; }

        public string SelectedImage { get; set; }

        public string Color { get; set; }

        public bool TextBold { get; set; }

        public bool IsFold { get; set; }

        public bool ShowExpansionIndicator { get; set; }

        public UINodeStyle NodeStyle { get; set; }

        public AccessMask Mask { get; set; }

        public int Access { get; set; }

        public int AccessBase { get; set; }

        public string HotKey { get; set; }

        public int ObjectLink { get; set; }

        public string NodeId { get; set; }

        public string NodeSType { get; set; }

        public bool? Checked { get; set; }

        /// <summary>The node's type is unknown to the client (a defective node).</summary>
        public bool IsUnknownNode { get; set; }

        /// <summary>
        /// Mark the client put on the item (in a printed tree, its level).
        /// </summary>
        public string Mark { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
