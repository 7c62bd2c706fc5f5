/*
 * Keeps a tree as nested lists: the tree holds the list of top nodes, and each node holds the list
 * of its own children with links to its parent and its tree. Nodes are made only by the AddChild
 * methods of the tree and of Node, so each one starts with its parent and tree set. Walks go depth
 * first, each node before its children, and read the live lists as they go; All and AllChildren
 * copy such a walk into a fresh list. RootNode lets code treat the tree as one more node by
 * forwarding to the tree's list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// A tree of nodes kept in lists; new trees come from <see cref="Provider"/>.
    /// </summary>
    public class NodeTree<T> : ITree<T>
    {
        /// <summary>
        /// The top nodes in the order they were added; sibling lookup and Remove use this list for
        /// any node without a parent.
        /// </summary>
        private readonly Children m_children;

        /// <summary>
        /// Private, so code outside this class makes trees only through Provider.
        /// </summary>
        private NodeTree()
        {
            m_children = new Children();
        }

        /// <summary>
        /// Makes new trees.
        /// </summary>
        public static TreeProvider Provider
        {
            // A new provider on each read; it holds no state, so every instance makes the same
            // kind of tree.
            get { return new TreeProvider(); }
        }

        public IEnumerableCollectionPair<T> DirectChildren
        {
            // The live collection, not a copy: its Count and Values follow later additions and
            // removals.
            get { return m_children; }
        }

        public INode<T> Root
        {
            // A new wrapper on each call that keeps only the tree, so two calls give different
            // objects acting on the same top nodes.
            get { return new RootNode(this); }
        }

        public INode<T> AddChild(T data)
        {
            // A top node gets a null parent, which is how Sibling and Remove know to use the
            // tree's list.
            var node = new Node(this, null, data);
            m_children.List.Add(node);
            return node;
        }

        public void AddChildren(ITree<T> tree)
        {
            // The source's top nodes go into a list before anything is added, so adding a tree to
            // itself copies each original top node once and does not go on over the new copies.
            // The copies are new nodes, but data values are passed as they are, so for a reference
            // type T the copy and the source share the same objects.
            foreach (var node in tree.DirectChildren.Nodes.ToList())
                Copy(AddChild(node.Data), node);
        }

        public IEnumerable<INode<T>> AllNodes
        {
            // Lazy: the walk reads the lists as it goes, so adding or removing nodes while the
            // result is enumerated makes the list enumerator throw.
            get { return Flatten(m_children.List); }
        }

        /// <summary>
        /// Every node of the tree is below the root, so this is the same snapshot as All.
        /// </summary>
        public IEnumerableCollectionPair<T> AllChildren => All;

        public IEnumerableCollectionPair<T> All
        {
            get
            {
                var all = new Children();
                // Flatten yields only Node objects, so the Cast holds; the result is a copy taken
                // now, and later changes to the tree do not show in it.
                all.List.AddRange(Flatten(m_children.List).Cast<Node>());
                return all;
            }
        }

        public void Clear()
        {
            // Drops the top nodes and with them every node below; nodes still held elsewhere keep
            // their parent and tree links.
            m_children.List.Clear();
        }

        public IEnumerable<INode<T>> Nodes
        {
            get { return AllNodes; }
        }

        public INode<T> this[T data]
        {
            // Checks nodes in walk order with the default equality of T: for top node A with
            // children B and C, both holding "x", this gives B. Null data matches nodes whose data
            // is null.
            get { return AllNodes.FirstOrDefault(n => EqualityComparer<T>.Default.Equals(n.Data, data)); }
        }

        /// <summary>
        /// Depth first, each node before its children: for top nodes A (children B, C) and D the
        /// order is A, B, C, D. Each level adds a nested iterator, so reaching a node costs more
        /// the deeper it sits.
        /// </summary>
        private static IEnumerable<INode<T>> Flatten(IEnumerable<Node> nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                foreach (var child in Flatten(node.ChildList.List))
                    yield return child;
            }
        }

        private static void Copy(INode<T> target, INode<T> source)
        {
            // Recreates under target the whole subtree below source, keeping the order of children
            // at each level.
            foreach (var child in source.DirectChildren.Nodes)
                Copy(target.AddChild(child.Data), child);
        }

        /// <summary>
        /// Makes new trees.
        /// </summary>
        public class TreeProvider
        {
            public ITree<T> NewTree()
            {
                return new NodeTree<T>();
            }

            /// <summary>A node standing alone (the one node of a new tree), its data to be set.</summary>
            public INode<T> NewNode()
            {
                // The node is a top node of a fresh tree that is reachable only through the node's
                // Tree property; its data starts as default(T).
                return NewTree().AddChild(default(T));
            }
        }

        /// <summary>
        /// Wraps a list of nodes; it serves for the top nodes, for each node's children and for the
        /// snapshots of All and AllChildren.
        /// </summary>
        private class Children : IEnumerableCollectionPair<T>
        {
            public readonly List<Node> List = new List<Node>();

            public IReadOnlyCollection<INode<T>> Nodes
            {
                // A fresh list on each read, so callers can add or remove nodes while going
                // through it.
                get { return List.Cast<INode<T>>().ToList(); }
            }

            public IEnumerable<T> Values
            {
                // Lazy over the live list, unlike Nodes.
                get { return List.Select(n => n.Data); }
            }

            public int Count
            {
                get { return List.Count; }
            }
        }

        private class Node : INode<T>
        {
            /// <summary>
            /// The node's own children; nothing else in the tree records them, so a node taken out
            /// by Remove takes its whole subtree along.
            /// </summary>
            public readonly Children ChildList = new Children();
            private readonly NodeTree<T> m_tree;
            /// <summary>
            /// Null for a top node; readonly, so a node is never moved to another parent.
            /// </summary>
            private readonly Node m_parent;

            public Node(NodeTree<T> tree, Node parent, T data)
            {
                m_tree = tree;
                m_parent = parent;
                Data = data;
            }

            public T Data { get; set; }

            public INode<T> Parent
            {
                get { return m_parent; }
            }

            public ITree<T> Tree
            {
                get { return m_tree; }
            }

            public IEnumerableCollectionPair<T> DirectChildren
            {
                get { return ChildList; }
            }

            public INode<T> LastChild
            {
                get { return ChildList.List.LastOrDefault(); }
            }

            public int DirectChildCount
            {
                get { return ChildList.List.Count; }
            }

            public int Depth
            {
                get
                {
                    var depth = 0;
                    // Counts the ancestors: a top node gives 0 and its child 1, while the root
                    // view gives -1.
                    for (var parent = m_parent; parent != null; parent = parent.m_parent)
                        depth++;
                    return depth;
                }
            }

            public INode<T> Previous
            {
                get { return Sibling(-1); }
            }

            public INode<T> Next
            {
                get { return Sibling(1); }
            }

            private INode<T> Sibling(int offset)
            {
                // Siblings are the parent's children, or the tree's top nodes when there is no
                // parent. Node does not override Equals, so IndexOf finds this very object. With
                // three siblings and this one at index 2, Next looks at 3, which is out of range,
                // and gives null.
                var siblings = m_parent != null ? m_parent.ChildList.List : m_tree.m_children.List;
                var index = siblings.IndexOf(this) + offset;
                return index >= 0 && index < siblings.Count ? siblings[index] : null;
            }

            public INode<T> AddChild(T data)
            {
                // The child gets this node's tree and this node as its parent and goes at the end
                // of the list, so children keep the order they were added in.
                var node = new Node(m_tree, this, data);
                ChildList.List.Add(node);
                return node;
            }

            public void AddChildren(ITree<T> tree)
            {
                // The same copy as the tree's AddChildren, but the copies go under this node.
                foreach (var node in tree.DirectChildren.Nodes.ToList())
                    Copy(AddChild(node.Data), node);
            }

            public bool IsRoot
            {
                // True for a top node, whose parent is null; the tree's root view also answers
                // true.
                get { return m_parent == null; }
            }

            public bool HasParent
            {
                get { return m_parent != null; }
            }

            public bool HasChild
            {
                get { return ChildList.List.Count > 0; }
            }

            public IEnumerableCollectionPair<T> AllChildren
            {
                get
                {
                    var all = new Children();
                    // A snapshot of every node below this one, without the node itself, in walk
                    // order.
                    all.List.AddRange(Flatten(ChildList.List).Cast<Node>());
                    return all;
                }
            }

            public void Remove()
            {
                // Only the list entry goes: the node keeps its parent link and its children.
                if (m_parent != null)
                    m_parent.ChildList.List.Remove(this);
                else
                    m_tree.m_children.List.Remove(this);
            }
        }

        /// <summary>
        /// The tree seen as its root node: no data, no parent, the top nodes as children.
        /// </summary>
        private class RootNode : INode<T>
        {
            private readonly NodeTree<T> m_tree;

            public RootNode(NodeTree<T> tree)
            {
                m_tree = tree;
            }

            public T Data { get; set; }

            public INode<T> Parent
            {
                get { return null; }
            }

            public ITree<T> Tree
            {
                get { return m_tree; }
            }

            public IEnumerableCollectionPair<T> DirectChildren
            {
                // The tree's own collection, so a node added through either one shows in both.
                get { return m_tree.m_children; }
            }

            public INode<T> LastChild
            {
                get { return m_tree.m_children.List.LastOrDefault(); }
            }

            public int DirectChildCount
            {
                get { return m_tree.m_children.List.Count; }
            }

            public int Depth
            {
                // One level above the top nodes, which are at depth 0.
                get { return -1; }
            }

            public INode<T> Previous
            {
                get { return null; }
            }

            public INode<T> Next
            {
                get { return null; }
            }

            public INode<T> AddChild(T data)
            {
                // Forwards to the tree, so the new node is a top node whose Parent is null, not
                // this wrapper.
                return m_tree.AddChild(data);
            }

            public void AddChildren(ITree<T> tree)
            {
                m_tree.AddChildren(tree);
            }

            public void Remove()
            {
                // the root is not in the tree as a node, so there is nothing to take out
            }

            public bool IsRoot
            {
                get { return true; }
            }

            public bool HasParent
            {
                get { return false; }
            }

            public bool HasChild
            {
                get { return m_tree.m_children.List.Count > 0; }
            }

            public IEnumerableCollectionPair<T> AllChildren
            {
                // The same snapshot as the tree's All, which holds every node.
                get { return m_tree.All; }
            }
        }
    }
}
