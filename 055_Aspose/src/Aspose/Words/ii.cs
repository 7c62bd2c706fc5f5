using Aspose.Words;
using Aspose.Words.Rendering;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    /// <summary>
    /// Specifies the type of the import format.
    /// </summary>
    public enum ImportFormatMode
    {
        /// <summary>
        /// Indicates that the imported nodes of a source document will format according to the destination document styles.
        /// </summary>
        UseDestinationStyles,
        /// <summary>
        /// Indicates that the imported nodes of a source document will keep the source formatting.
        /// </summary>
        KeepSourceFormatting,
        /// <summary>
        /// Indicates that the source document content will format according to the destination document styles,
        /// and different styles will remain different.
        /// </summary>
        KeepDifferentStyles
    }

    /// <summary>
    /// Defines the type of footnotes in a document.
    /// </summary>
    public enum FootnoteType
    {
        /// <summary>
        /// Footnote (i.e., textual note at the bottom of the page).
        /// </summary>
        Footnote = 0,
        /// <summary>
        /// Endnote (i.e., textual note at the end of the document).
        /// </summary>
        Endnote = 1
    }
}
