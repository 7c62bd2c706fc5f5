namespace Allabex.Core.WebNext.Dto;

/// <summary>
/// A file attached to a record, as the web client describes it: the link of its row (empty for a
/// new one), its path in the attachment storage, its name, note, order and size.
/// </summary>
public class FilesDescription
{
    public string link;

    public string path;

    public string filename;

    public string note;

    public long orders;

    /// <summary>
    /// Size in bytes; null when not known.
    /// </summary>
    public long? size;
}
