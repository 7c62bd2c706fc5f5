namespace Allabex.Core.Views.AutoComplete
{
    /// <summary>
    /// What a key does in the drop-down list of an auto-complete field.
    /// </summary>
    public enum AutoCompleteAction
    {
        None,
        Select,
        Close,
        SelectFocusNext,
        SelectFocusPrev,
        Up,
        Down,
        PageUp,
        PageDown
    }
}
