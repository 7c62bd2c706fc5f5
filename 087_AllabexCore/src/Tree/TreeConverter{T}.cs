namespace Allabex.Core.Tree
{
    /// <summary>
    /// JSON form of a tree of <typeparamref name="T"/> items, as <see cref="TreeJsonConverter"/> writes and reads it.
    /// </summary>
    public class TreeConverter<T> : TreeJsonConverter
    {
    }
}
