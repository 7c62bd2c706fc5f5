namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// An item of the navigation (navigator tree, main menu, toolbars) as the server gives it: its
    /// link, name, images and style, the plug-in it runs, and the user's access to it.
    /// </summary>
    public interface INavigationItem
    {
        /// <summary>Key of the item.</summary>
        string Link { get; set; }

        /// <summary>Link of the item this one belongs to (its folder).</summary>
        string SelfLink { get; set; }

        string Name { get; set; }

        string Code { get; set; }

        /// <summary>Identifier of the related object.</summary>
        string RelID { get; set; }

        /// <summary>The plug-in (task) the item runs.</summary>
        string PluginName { get; set; }

        /// <summary>Parameters given to the plug-in.</summary>
        string PluginParams { get; set; }

        string Image { get; set; }

        string SelectedImage { get; set; }

        /// <summary>Name of the text colour.</summary>
        string Color { get; set; }

        bool TextBold { get; set; }

        /// <summary>The item is a folder.</summary>
        bool IsFold { get; set; }

        bool ShowExpansionIndicator { get; set; }

        UINodeStyle NodeStyle { get; set; }

        AccessMask Mask { get; set; }

        /// <summary>The user's rights to the item.</summary>
        int Access { get; set; }

        /// <summary>The rights the item has by itself (before the user's).</summary>
        int AccessBase { get; set; }

        /// <summary>Key combination that runs the item, e.g. "Ctrl+S".</summary>
        string HotKey { get; set; }

        /// <summary>The object (its link) the item stands for; 0: none.</summary>
        int ObjectLink { get; set; }

        /// <summary>Identifier of the node in its tree.</summary>
        string NodeId { get; set; }

        /// <summary>Type of the node (e.g. NODE_SQUERY_FILTER for a filter node).</summary>
        string NodeSType { get; set; }

        /// <summary>Check mark of a menu item; null when the item has none.</summary>
        bool? Checked { get; set; }
    }
}
