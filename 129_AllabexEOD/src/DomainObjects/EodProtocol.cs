using Allabex.Core.DomainObjects.EOD;

namespace Allabex.EOD.DomainObjects;

/// <summary>
/// An exchange protocol: how documents of an object are exported to files or imported from them.
/// </summary>
public class EodProtocol
{
    public string Code { get; set; }

    public string ObjCode { get; set; }

    public EodProtocolDirection Direction { get; set; }

    public string Title { get; set; }

    /// <summary>
    /// Name of the file of a document, "{link}" standing for the document's link (for example "{link}.xml").
    /// </summary>
    public string FileMask { get; set; }

    /// <summary>
    /// Filter of the files the import takes (for example "*.xml").
    /// </summary>
    public string FileFilter { get; set; }

    /// <summary>
    /// Code of the print layout (maket) of the exported documents.
    /// </summary>
    public string MaketCode { get; set; }

    /// <summary>
    /// Exported files are signed by the user before they are handed out.
    /// </summary>
    public bool NeedSign { get; set; }

    /// <summary>
    /// Signing settings "name=value;..." (ka, zkAll, zkEach).
    /// </summary>
    public string SignSettings { get; set; }

    public string FileName(string link) => (FileMask ?? "{link}").Replace("{link}", link);
}
