// Stands in for the hibernation settings of the renamed DevExpress ASP.NET Core spreadsheet options.
namespace MKS.AspNetCore;

public class HibernationOptions
{
    /// <summary>
    /// Folder where hibernated documents are written.
    /// </summary>
    public string StoragePath { get; set; }

    /// <summary>
    /// Idle time before a document is hibernated.
    /// </summary>
    public TimeSpan Timeout { get; set; }

    /// <summary>
    /// Time before a hibernated document is dropped from memory.
    /// </summary>
    public TimeSpan DocumentsDisposeTimeout { get; set; }

    /// <summary>
    /// Whether all idle documents are hibernated when the application ends.
    /// </summary>
    public bool AllDocumentsOnApplicationEnd { get; set; }
}
