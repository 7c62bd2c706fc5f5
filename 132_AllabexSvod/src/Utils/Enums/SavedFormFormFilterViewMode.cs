namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the forms of the report navigation filter are shown: in their groups, or as a simple tree
    /// inserted into the filter.
    /// </summary>
    public enum SavedFormFormFilterViewMode
    {
        Groups,
        SimpleTree
    }
}
