// Stands in for Aspose.Words (commercial): the enumerations 049's print services name.
namespace Aspose.Words
{
    public enum NodeType { Any, Document, Section, Body, Paragraph, Table, Row, Cell, Run, FieldStart, Other }

    public enum ImportFormatMode { UseDestinationStyles, KeepSourceFormatting, KeepDifferentStyles }

    public enum LoadFormat { Unknown, Doc, Dot, Docx, Docm, Dotx, Dotm }

    /// <summary>
    /// Aspose.Words' SaveFormat has many more members, such as Doc, Rtf and Html.
    /// </summary>
    public enum SaveFormat { Unknown, Docx, Pdf }

    public enum StyleIdentifier { Normal, Hyperlink }
}

namespace Aspose.Words.Fields
{
    public enum FieldType { FieldNone, FieldIf, FieldMergeField, FieldHyperlink, FieldAdvance, FieldOther }
}

namespace Aspose.Words.MailMerging
{
    [Flags]
    public enum MailMergeCleanupOptions
    {
        None = 0,
        RemoveEmptyParagraphs = 1,
        RemoveUnusedRegions = 2,
        RemoveUnusedFields = 4,
        RemoveContainingFields = 8
    }
}
