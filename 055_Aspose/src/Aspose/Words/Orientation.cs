namespace Aspose.Words
{
    /// <summary>
    /// Specifies how text will be orientated on a page.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// The document is presented so that its width is smaller than its height.
        /// </summary>
        Portrait = 1,
        /// <summary>
        /// The document is presented so that its width is greater than its height.
        /// </summary>
        Landscape = 2
    }
}
