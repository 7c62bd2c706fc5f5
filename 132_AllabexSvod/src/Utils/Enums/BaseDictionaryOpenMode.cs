/*
 * Lists the ways a dictionary can be opened; each member takes its position from zero as its
 * value.
 */
namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How a dictionary is opened.
    /// </summary>
    public enum BaseDictionaryOpenMode
    {
        /// <summary>
        /// Value 0, so an unassigned mode field reads as Default.
        /// </summary>
        Default,
        DefaultTreeDictionary,
        Edit,
        ForSelect,
        Full,
        Join,
        OnlyShow,
        Select,
        SelectMulti,
        Selection,
        TablesOnly,
        View,
        ViewOnly,
        Workspace
    }
}
