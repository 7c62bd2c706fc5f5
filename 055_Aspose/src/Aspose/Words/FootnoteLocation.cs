namespace Aspose.Words
{
    /// <summary>
    /// Specifies where to position notes in a document.
    /// </summary>
    public enum FootnoteLocation
    {
        /// <summary>
        /// Position notes at the bottom of each page.
        /// </summary>
        BottomOfPage = 1,
        /// <summary>
        /// Position notes beneath text.
        /// </summary>
        BeneathText = 2,
        /// <summary>
        /// Position notes at the end of each section.
        /// </summary>
        EndOfSection = 0,
        /// <summary>
        /// Position notes at the end of the document.
        /// </summary>
        EndOfDocument = 3
    }
}
