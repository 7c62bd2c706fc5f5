namespace Allabex.Core.Tree
{
    /// <summary>
    /// A tree of nodes with data of type <typeparamref name="T"/>; the tree itself is the root,
    /// its top nodes are its direct children.
    /// </summary>
    public interface ITree<T>
    {
        IEnumerableCollectionPair<T> DirectChildren { get; }

        /// <summary>
        /// The root of the tree as a node: it holds no data, its children are the top nodes (adding a
        /// child to it adds a top node).
        /// </summary>
        INode<T> Root { get; }

        /// <summary>Adds a top node with <paramref name="data"/>.</summary>
        INode<T> AddChild(T data);

        /// <summary>Adds the top nodes of <paramref name="tree"/> (with their children).</summary>
        void AddChildren(ITree<T> tree);

        /// <summary>All nodes, each before its children.</summary>
        System.Collections.Generic.IEnumerable<INode<T>> AllNodes { get; }

        /// <summary>All nodes, each before its children, with their data.</summary>
        IEnumerableCollectionPair<T> All { get; }

        /// <summary>All nodes below the root (every node of the tree), as <see cref="All"/>.</summary>
        IEnumerableCollectionPair<T> AllChildren { get; }

        void Clear();

        /// <summary>
        /// Every node of the tree, each before its children (the same walk as <see cref="AllNodes"/>).
        /// </summary>
        System.Collections.Generic.IEnumerable<INode<T>> Nodes { get; }

        /// <summary>The first node (each before its children) holding <paramref name="data"/>; null if none.</summary>
        INode<T> this[T data] { get; }
    }
}
