namespace Aspose.Words
{
    /// <summary>
    /// Specifies line spacing rule.
    /// </summary>
    public enum LineSpacingRule
    {
        /// <summary>
        /// Line spacing is the minimum spacing required. Microsoft Word adjusts the line spacing to accommodate larger font.
        /// </summary>
        AtLeast = 0,
        /// <summary>
        /// Line spacing is exactly the spacing specified. Microsoft Word does not adjust the line spacing.
        /// </summary>
        Exactly = 1,
        /// <summary>
        /// Line spacing is specified as a multiple of normal line spacing.
        /// For example, setting this value to 1.15 adds 15 percents to the line spacing.
        /// </summary>
        Multiple = 2
    }
}
