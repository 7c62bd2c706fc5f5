using Allabex.Core.Nodes;
using Allabex.Core.Views.Events;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A context menu of a user interface, built from a tree of menu items.
    /// </summary>
    public interface IContextMenuView<T>
    {
        /// <summary>
        /// Raised when the user clicks an item; the event carries the item.
        /// </summary>
        event ContextMenuViewEventHandler_ItemClicked<T> CallItemClicked;

        /// <summary>
        /// Takes the menu component of the user interface the menu is built in (a new one when
        /// null or of another kind).
        /// </summary>
        void Configure(object contextMenuComponent);

        /// <summary>
        /// Builds the menu from the items of <paramref name="menuModel"/>; the items the filter
        /// turns down are shown disabled.
        /// </summary>
        void Build(ITreeStruct<T> menuModel, FilterMenu<T> filterMenu);
    }
}
