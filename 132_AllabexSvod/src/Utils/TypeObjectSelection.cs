namespace Allabex.Svod.Utils
{
    /// <summary>
    /// Which object of a filter screen a pick edits (the first value of the pick's context): an item of
    /// the value panel.
    /// </summary>
    public enum TypeObjectSelection
    {
        SHOW_VALUE_PANEL_ITEM
    }
}
