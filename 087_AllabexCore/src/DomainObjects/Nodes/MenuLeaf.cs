using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A menu item: runs its plug-in (<see cref="PluginName"/>); the flags tell when the item is offered for
    /// the selected navigator node.
    /// </summary>
    [Serializable]
    public class MenuLeaf : Leaf
    {
        public MenuLeaf()
        {
            AllowNoItem = true;
        }

        public MenuLeaf(string name, string caption, string pluginName)
            : base(name, caption)
        {
            PluginName = pluginName;
            AllowNoItem = true;
        }

        /// <summary>
        /// Plug-in the item runs, as "type@assembly" (a type of the application's plug-ins
        /// assembly also by its full name alone); empty for an item that only holds others.
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// The item is run by a double click (the default action of the list it is in).
        /// </summary>
        public bool DefaultItem { get; set; }

        /// <summary>
        /// The item is offered only while the selected node's list is empty.
        /// </summary>
        public bool DisableNoEmpty { get; set; }

        /// <summary>
        /// The item is offered also while the selected node's list is empty.
        /// </summary>
        public bool AllowNoItem { get; set; }

        /// <summary>
        /// The item is offered only when the node's view enables this key.
        /// </summary>
        public string EnableKey { get; set; }

        /// <summary>
        /// The item is not offered when the node's view enables this key.
        /// </summary>
        public string DisableKey { get; set; }

        /// <summary>
        /// A separator goes before the item.
        /// </summary>
        public bool BeginGroup { get; set; }

        /// <summary>
        /// Keyboard shortcut of the item (System.Windows.Forms.Keys value), 0 for none.
        /// </summary>
        public int Shortcut { get; set; }
    }
}
