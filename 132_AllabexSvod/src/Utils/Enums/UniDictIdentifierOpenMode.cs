namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How a universal dictionary is opened: for editing, read only, for viewing, to pick rows,
    /// at one item of its tree, at one row (by its link), or as the light form.
    /// </summary>
    public enum UniDictIdentifierOpenMode
    {
        Edit,
        ReadOnly,
        View,
        Selection,
        AsTreeItem,
        ByDictionRowLink,
        LIGHT_FORM
    }
}
