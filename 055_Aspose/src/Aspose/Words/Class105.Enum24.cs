namespace Aspose.Words
{
    /// <summary>
    /// Specifies the break type.
    /// </summary>
    public enum BreakType
    {
        /// <summary>
        /// A paragraph break (aka carriage return).
        /// </summary>
        ParagraphBreak = 0,
        /// <summary>
        /// A page break.
        /// </summary>
        PageBreak = 1,
        /// <summary>
        /// A column break.
        /// </summary>
        ColumnBreak = 2,
        /// <summary>
        /// A section break which starts the new section on the same page.
        /// </summary>
        SectionBreakContinuous = 3,
        /// <summary>
        /// A section break which starts the new section on the new column.
        /// </summary>
        SectionBreakNewColumn = 4,
        /// <summary>
        /// A section break which starts the new section on the new page.
        /// </summary>
        SectionBreakNewPage = 5,
        /// <summary>
        /// A section break which starts the new section from the even page.
        /// </summary>
        SectionBreakEvenPage = 6,
        /// <summary>
        /// A section break which starts the new section from the odd page.
        /// </summary>
        SectionBreakOddPage = 7,
        /// <summary>
        /// A line break (aka soft carriage return).
        /// </summary>
        LineBreak = 8
    }
}
