namespace Aspose.Words
{
    /// <summary>
    /// Specifies how the footnote numbering should restart.
    /// </summary>
    public enum FootnoteNumberingRule
    {
        /// <summary>
        /// Footnotes will be numbered continuously throughout the document.
        /// </summary>
        Continuous = 0,
        /// <summary>
        /// Numbering of footnotes will restart on every section of the document.
        /// </summary>
        RestartSection = 1,
        /// <summary>
        /// Numbering of footnotes will restart on every page of the document.
        /// </summary>
        RestartPage = 2,
        /// <summary>
        /// Default value, same as Continuous.
        /// </summary>
        Default = 0
    }
}
