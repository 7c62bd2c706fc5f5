namespace Allabex.Core.Tree
{
    /// <summary>
    /// A node of a tree: its data, its parent and its direct children.
    /// </summary>
    public interface INode<T>
    {
        T Data { get; set; }

        /// <summary>The parent node; null for a top node.</summary>
        INode<T> Parent { get; }

        ITree<T> Tree { get; }

        IEnumerableCollectionPair<T> DirectChildren { get; }

        /// <summary>The last of the node's direct children; null if it has none.</summary>
        INode<T> LastChild { get; }

        /// <summary>
        /// Number of the node's direct children.
        /// </summary>
        int DirectChildCount { get; }

        /// <summary>Number of ancestors: 0 for a top node.</summary>
        int Depth { get; }

        /// <summary>The sibling before the node; null for the first one.</summary>
        INode<T> Previous { get; }

        /// <summary>The sibling after the node; null for the last one.</summary>
        INode<T> Next { get; }

        /// <summary>Adds a child node with <paramref name="data"/>.</summary>
        INode<T> AddChild(T data);

        /// <summary>Adds the top nodes of <paramref name="tree"/> (with their children) as children.</summary>
        void AddChildren(ITree<T> tree);

        /// <summary>Takes the node out of its tree.</summary>
        void Remove();

        /// <summary>The node is a top node (it has no parent node).</summary>
        bool IsRoot { get; }

        /// <summary>The node has a parent node.</summary>
        bool HasParent { get; }

        /// <summary>The node has children.</summary>
        bool HasChild { get; }

        /// <summary>All descendants of the node, each before its children.</summary>
        IEnumerableCollectionPair<T> AllChildren { get; }
    }
}
