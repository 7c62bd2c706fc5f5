namespace Aspose.Words
{
    /// <summary>
    /// Specifies the placement of a letter
    /// at the beginning of a paragraph.
    /// </summary>
    public enum DropCapPosition
    {
        /// <summary>
        /// Specifies no drop cap.
        /// </summary>
        None = 0,
        /// <summary>
        /// Specifies a standard drop cap.
        /// </summary>
        Normal = 1,
        /// <summary>
        /// Specifies a drop cap in the margin.
        /// </summary>
        Margin = 2,
    }
}
