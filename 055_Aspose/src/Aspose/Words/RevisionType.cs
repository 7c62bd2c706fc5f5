namespace Aspose.Words
{
    /// <summary>
    /// Defines the type of revisions in a document.
    /// </summary>
    public enum RevisionType
    {
        /// <summary>
        /// The revision is an insertion.
        /// </summary>
        Insertion,
        /// <summary>
        /// The revision is a deletion.
        /// </summary>
        Deletion,
        /// <summary>
        /// The revision is a formatting change.
        /// </summary>
        FormatChange,
        /// <summary>
        /// The revision is a change of a style.
        /// </summary>
        StyleDefinitionChange,
        /// <summary>
        /// The revision is a move.
        /// </summary>
        Moving
    }
}
