using System.Collections.Generic;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// The children of a tree or node, as nodes and as their data.
    /// </summary>
    public interface IEnumerableCollectionPair<T>
    {
        IReadOnlyCollection<INode<T>> Nodes { get; }

        IEnumerable<T> Values { get; }

        int Count { get; }
    }
}
