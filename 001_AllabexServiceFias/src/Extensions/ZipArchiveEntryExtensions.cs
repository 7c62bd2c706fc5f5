using System.IO.Compression;

namespace Allabex.ServiceFias.Extensions;

public static class ZipArchiveEntryExtensions
{
    /// <summary>
    /// A folder entry: its full name ends with a separator and it has no file name.
    /// </summary>
    public static bool IsDirectory(this ZipArchiveEntry entry)
    {
        return string.IsNullOrEmpty(entry.Name) && (entry.FullName.EndsWith('/') || entry.FullName.EndsWith('\\'));
    }
}
