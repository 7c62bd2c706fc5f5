namespace Aspose.Words
{
    /// <summary>
    /// Specifies the page vertical alignment.
    /// </summary>
    public enum PageVerticalAlignment
    {
        /// <summary>
        /// Text will be aligned on the page to the top margin.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Text will be centered on the page between the top and bottom margins.
        /// </summary>
        Center = 1,
        /// <summary>
        /// Text will be spaced so that the first line of text aligns with the top margin and the last one - with the bottom.
        /// </summary>
        Justify = 2,
        /// <summary>
        /// Text will be aligned on the page to the bottom margin.
        /// </summary>
        Bottom = 3
    }
}
