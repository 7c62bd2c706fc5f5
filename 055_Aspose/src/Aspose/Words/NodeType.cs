namespace Aspose.Words
{
    /// <summary>
    /// Specifies the type of a document node.
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// Indicates all node types.
        /// </summary>
        Any = 0,
        /// <summary>
        /// A document.
        /// </summary>
        Document = 1,
        /// <summary>
        /// A section.
        /// </summary>
        Section = 2,
        /// <summary>
        /// The main text of a section.
        /// </summary>
        Body = 3,
        /// <summary>
        /// A header or footer.
        /// </summary>
        HeaderFooter = 4,
        /// <summary>
        /// A table.
        /// </summary>
        Table = 5,
        /// <summary>
        /// A table row.
        /// </summary>
        Row = 6,
        /// <summary>
        /// A table cell.
        /// </summary>
        Cell = 7,
        /// <summary>
        /// A paragraph.
        /// </summary>
        Paragraph = 8,
        /// <summary>
        /// The start of a bookmark.
        /// </summary>
        BookmarkStart = 9,
        /// <summary>
        /// The end of a bookmark.
        /// </summary>
        BookmarkEnd = 10,
        /// <summary>
        /// The start of an editable range.
        /// </summary>
        EditableRangeStart = 11,
        /// <summary>
        /// The end of an editable range.
        /// </summary>
        EditableRangeEnd = 12,
        /// <summary>
        /// The start of a move-from range.
        /// </summary>
        MoveFromRangeStart = 13,
        /// <summary>
        /// The end of a move-from range.
        /// </summary>
        MoveFromRangeEnd = 14,
        /// <summary>
        /// The start of a move-to range.
        /// </summary>
        MoveToRangeStart = 15,
        /// <summary>
        /// The end of a move-to range.
        /// </summary>
        MoveToRangeEnd = 16,
        /// <summary>
        /// A group of shapes.
        /// </summary>
        GroupShape = 17,
        /// <summary>
        /// A drawing object.
        /// </summary>
        Shape = 18,
        /// <summary>
        /// A comment.
        /// </summary>
        Comment = 19,
        /// <summary>
        /// A footnote or endnote.
        /// </summary>
        Footnote = 20,
        /// <summary>
        /// A run of text.
        /// </summary>
        Run = 21,
        /// <summary>
        /// The start of a field.
        /// </summary>
        FieldStart = 22,
        /// <summary>
        /// The separator of a field.
        /// </summary>
        FieldSeparator = 23,
        /// <summary>
        /// The end of a field.
        /// </summary>
        FieldEnd = 24,
        /// <summary>
        /// A form field.
        /// </summary>
        FormField = 25,
        /// <summary>
        /// A special character.
        /// </summary>
        SpecialChar = 26,
        /// <summary>
        /// A smart tag.
        /// </summary>
        SmartTag = 27,
        /// <summary>
        /// A structured document tag.
        /// </summary>
        StructuredDocumentTag = 28,
        /// <summary>
        /// A glossary document.
        /// </summary>
        GlossaryDocument = 29,
        /// <summary>
        /// A building block.
        /// </summary>
        BuildingBlock = 30,
        /// <summary>
        /// The start of a commented range.
        /// </summary>
        CommentRangeStart = 31,
        /// <summary>
        /// The end of a commented range.
        /// </summary>
        CommentRangeEnd = 32,
        /// <summary>
        /// An Office Math object.
        /// </summary>
        OfficeMath = 33,
        /// <summary>
        /// A subdocument.
        /// </summary>
        SubDocument = 34,
        /// <summary>
        /// Reserved for system use.
        /// </summary>
        System = 35,
        /// <summary>
        /// Reserved for system use.
        /// </summary>
        Null = 36
    }
}
