namespace Allabex.Svod.Utils.Structures.Dictionary
{
    /// <summary>
    /// A column of a list: the field it shows and its caption.
    /// </summary>
    [Serializable]
    public class ListHeaderColumn
    {
        public string Field { get; set; }

        public string Title { get; set; }
    }
}
