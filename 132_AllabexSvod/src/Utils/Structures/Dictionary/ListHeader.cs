namespace Allabex.Svod.Utils.Structures.Dictionary
{
    /// <summary>
    /// The columns of a list, in the order they are shown.
    /// </summary>
    [Serializable]
    public class ListHeader
    {
        public ListHeaderColumn[] Column { get; set; }
    }
}
