namespace Aspose.Words
{
    /// <summary>
    /// Specifies how a section start is distributed within the document.
    /// </summary>
    public enum SectionStart
    {
        /// <summary>
        /// Does not start the section on a new page.
        /// </summary>
        Continuous = 0,
        /// <summary>
        /// Starts this section at the beginning of the next column.
        /// </summary>
        NewColumn = 1,
        /// <summary>
        /// Starts this section at the beginning of the next page.
        /// </summary>
        NewPage = 2,
        /// <summary>
        /// Starts this section at the beginning of the next even-numbered page.
        /// </summary>
        EvenPage = 3,
        /// <summary>
        /// Starts this section at the beginning of the next odd-numbered page.
        /// </summary>
        OddPage = 4
    }
}
