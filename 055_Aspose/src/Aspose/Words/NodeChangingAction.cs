namespace Aspose.Words
{
    /// <summary>
    /// Specifies the type of node change.
    /// </summary>
    public enum NodeChangingAction
    {
        /// <summary>
        /// A node is being inserted in the tree.
        /// </summary>
        Insert = 0,
        /// <summary>
        /// A node is being removed from the tree.
        /// </summary>
        Remove = 1
    }
}
