namespace Aspose.Words
{
    /// <summary>
    /// Provides aggregated information about the changing event.
    /// </summary>
    public interface INodeChangingCallback
    {
        /// <summary>
        /// Is raised before a node is inserted in the node tree.
        /// </summary>
        [AbstractMarker(true)]
        void NodeInserting(NodeChangingArgs args);

        /// <summary>
        /// Is raised after a node is inserted in the node tree.
        /// </summary>
        [AbstractMarker(true)]
        void NodeInserted(NodeChangingArgs args);

        /// <summary>
        /// Is raised before a node is removed from the node tree.
        /// </summary>
        [AbstractMarker(true)]
        void NodeRemoving(NodeChangingArgs args);

        /// <summary>
        /// Is raised after a node is removed from the node tree.
        /// </summary>
        [AbstractMarker(true)]
        void NodeRemoved(NodeChangingArgs args);
    }
}
