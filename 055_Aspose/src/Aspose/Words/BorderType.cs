namespace Aspose.Words
{
    /// <summary>
    /// Specifies the side of a border.
    /// </summary>
    public enum BorderType
    {
        /// <summary>
        /// No border.
        /// </summary>
        None = -1,
        /// <summary>
        /// The bottom border.
        /// </summary>
        Bottom = 0,
        /// <summary>
        /// The left border.
        /// </summary>
        Left = 1,
        /// <summary>
        /// The right border.
        /// </summary>
        Right = 2,
        /// <summary>
        /// The top border.
        /// </summary>
        Top = 3,
        /// <summary>
        /// The horizontal border between cells or paragraphs.
        /// </summary>
        Horizontal = 4,
        /// <summary>
        /// The vertical border between cells.
        /// </summary>
        Vertical = 5,
        /// <summary>
        /// The diagonal border from top left to bottom right.
        /// </summary>
        DiagonalDown = 6,
        /// <summary>
        /// The diagonal border from bottom left to top right.
        /// </summary>
        DiagonalUp = 7
    }
}
