namespace Aspose.Words
{
    /// <summary>
    /// Specifies the header/footer type.
    /// </summary>
    public enum HeaderFooterType
    {
        /// <summary>
        /// Indicates a header used on even pages.
        /// </summary>
        HeaderEven = 0,
        /// <summary>
        /// Indicates a header used on odd pages.
        /// </summary>
        HeaderPrimary = 1,
        /// <summary>
        /// Indicates a footer used on even pages.
        /// </summary>
        FooterEven = 2,
        /// <summary>
        /// Indicates a footer used on odd pages.
        /// </summary>
        FooterPrimary = 3,
        /// <summary>
        /// Indicates a header used on the first page.
        /// </summary>
        HeaderFirst = 4,
        /// <summary>
        /// Indicates a footer used on the first page.
        /// </summary>
        FooterFirst = 5
    }
}
