using System.Collections.Generic;

namespace Allabex.Core.Nodes
{
    /// <summary>
    /// A level of a tree: the items it holds, each of which may hold items of its own.
    /// </summary>
    public interface ITreeStruct<T>
    {
        IList<T> Items { get; }
    }
}
