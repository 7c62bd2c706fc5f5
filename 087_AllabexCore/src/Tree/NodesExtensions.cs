using System;
using System.Collections.Generic;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// Work on a set of tree nodes taken from a tree.
    /// </summary>
    public static class NodesExtensions
    {
        /// <summary>
        /// Runs the action on the nodes; the set is disposed after the call when it is disposable.
        /// </summary>
        public static void DoThanDispose<T>(this IEnumerable<INode<T>> nodes, Action<IEnumerable<INode<T>>> action)
        {
            try
            {
                action(nodes);
            }
            finally
            {
                (nodes as IDisposable)?.Dispose();
            }
        }
    }
}
