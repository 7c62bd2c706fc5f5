namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// A file an export made: its name, the temporary file holding it and (or) its content in memory.
/// </summary>
public class FileForSave
{
    public string FileName { get; set; }

    /// <summary>
    /// Temporary file holding the content; null when the content is only in <see cref="ContentFile"/>.
    /// </summary>
    public string TmpFileName { get; set; }

    public byte[] ContentFile { get; set; }
}
