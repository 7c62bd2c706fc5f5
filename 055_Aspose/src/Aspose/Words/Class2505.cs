using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Fields;

namespace Aspose.Words
{
    #region EditorType

    /// <summary>
    /// Specifies the editing group for which ranges of a document are open.
    /// </summary>
    public enum EditorType
    {
        /// <summary>
        /// The editing group is not specified by this object.
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// All users of the Administrators group.
        /// </summary>
        Administrators,
        /// <summary>
        /// Unauthenticated users who can be represented by one or more e-mail addresses.
        /// </summary>
        Contributors,
        /// <summary>
        /// Users are viewing a read-only version of the active document.
        /// </summary>
        Current,
        /// <summary>
        /// All users of the Editors group.
        /// </summary>
        Editors,
        /// <summary>
        /// All users other than those who are unauthenticated.
        /// </summary>
        Everyone,
        /// <summary>
        /// No editing group.
        /// </summary>
        None,
        /// <summary>
        /// All users of the Owners group.
        /// </summary>
        Owners,
        /// <summary>
        /// Default value, same as Unspecified.
        /// </summary>
        Default = 0
    }

    #endregion
}

namespace Aspose.Words
{
    /// <summary>
    /// Specified the location in the document of particular feature. 
    /// </summary>
    public enum PageBorderAppliesTo
    {
        /// <summary>
        /// Border is applied to all pages.
        /// </summary>
        AllPages,
        /// <summary>
        /// Border is applied to first page only.
        /// </summary>
        FirstPage,
        /// <summary>
        /// Border is applied to every page other than first.
        /// </summary>
        OtherPages
    }
}

namespace Aspose.Words
{
    #region HeightRule

    /// <summary>
    /// Specifies the way row height is defined.
    /// </summary>
    public enum HeightRule
    {
        /// <summary>
        /// Row height is the minimum height required to display contents.
        /// </summary>
        AtLeast = 0,
        /// <summary>
        /// Row height is the exact height (used for accurate placement).
        /// </summary>
        Exactly = 1,
        /// <summary>
        /// Row height is some automatically assigned value (typically the default).
        /// </summary>
        Auto = 2
    }

    #endregion
}

namespace Aspose.Words
{
    /// <summary>
    /// Defines position of page border distance measured from text body or page edge. 
    /// </summary>
    public enum PageBorderDistanceFrom
    {
        /// <summary>
        /// Page border distance from text body.
        /// </summary>
        Text = 0,

        /// <summary>
        /// Page border distance from page edge.
        /// </summary>
        PageEdge = 1
    }
}

namespace Aspose.Words
{
    /// <summary>
    /// Specifies the paper size of the Word document.
    /// </summary>
    public enum PaperSize
    {
        /// <summary>
        /// A3 paper size, height is 16.54 inches, width is 11.69 inches.
        /// </summary>
        A3 = 0,
        /// <summary>
        /// A4 paper size, height is 11.69 inches, width is 8.27 inches.
        /// </summary>
        A4 = 1,
        /// <summary>
        /// A5 paper size, height is 8.27 inches, width is 5.83 inches.
        /// </summary>
        A5 = 2,
        /// <summary>
        /// JIS B4 paper size, height is 14.33 inches, width is 10.11 inches.
        /// </summary>
        B4 = 3,
        /// <summary>
        /// JIS B5 paper size, height is 10.11 inches, width is 7.17 inches.
        /// </summary>
        B5 = 4,
        /// <summary>
        /// Executive paper size, height is 10.55 inches, width is 7.25 inches.
        /// </summary>
        Executive = 5,
        /// <summary>
        /// Folio paper size, height is 13 inches, width is 8.5 inches.
        /// </summary>
        Folio = 6,
        /// <summary>
        /// Ledger paper size, height is 17 inches, width is 11 inches.
        /// </summary>
        Ledger = 7,
        /// <summary>
        /// Legal paper size, height is 14 inches, width is 8.5 inches.
        /// </summary>
        Legal = 8,
        /// <summary>
        /// Letter paper size, height is 11 inches, width is 8.5 inches.
        /// </summary>
        Letter = 9,
        /// <summary>
        /// DL paper size, height is 220 mm, width is 110 mm.
        /// </summary>
        EnvelopeDL = 10,
        /// <summary>
        /// Quarto paper size.
        /// </summary>
        Quarto = 11,
        /// <summary>
        /// Statement paper size, height is 8.5 inches, width is 5.5 inches.
        /// </summary>
        Statement = 12,
        /// <summary>
        /// Tabloid paper size, height is 17 inches, width is 11 inches.
        /// </summary>
        Tabloid = 13,
        /// <summary>
        /// Paper height is 14 inches, width is 10 inches.
        /// </summary>
        Paper10x14 = 14,
        /// <summary>
        /// Paper height is 17 inches, width is 11 inches.
        /// </summary>
        Paper11x17 = 15,
        /// <summary>
        /// Custom paper size.
        /// </summary>
        Custom = 16
    }
}
