namespace Aspose.Words
{
    /// <summary>
    /// Specifies the direction of a find and replace operation.
    /// </summary>
    public enum FindReplaceDirection
    {
        /// <summary>
        /// Searches from the start of the document to the end.
        /// </summary>
        Forward = 0,
        /// <summary>
        /// Searches from the end of the document to the start.
        /// </summary>
        Backward = 1
    }
}
