namespace Allabex.Core.MonoControls.Shared
{
    /// <summary>
    /// The selectable item determines what happens when used to interact with the control.
    /// </summary>
    public interface ISelectableItem
    {
        /// <summary>
        /// Determines if the item can get the focus via tab navigation.
        /// </summary>
        bool IsTabStop { get; }

        /// <summary>
        /// Determines if the item can be used with click and drag operations.
        /// </summary>
        bool IsDraggable { get; }

        /// <summary>
        /// Determines if the item can be selected.
        /// </summary>
        bool IsSelectable { get; }

        /// <summary>
        /// Determines if the item is selected.
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// This points back to a parent item in the hierarchy. It is null when there is none, as in
        /// Week.
        /// </summary>
        ISelectableItem AlternateSelectableItem { get; }
    }
}
