namespace Aspose.Words
{
    /// <summary>
    /// Specifies the type of restart of the line number counting.
    /// </summary>
    public enum LineNumberRestartMode
    {
        /// <summary>
        /// Indicates that the line numbering will restart on every new page.
        /// </summary>
        RestartPage = 0,
        /// <summary>
        /// Indicates that the line numbering will restart on every new document section.
        /// </summary>
        RestartSection = 1,
        /// <summary>
        /// Indicates continuous line numbering throughout the document.
        /// </summary>
        Continuous = 2
    }
}
