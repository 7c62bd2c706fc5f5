namespace Allabex.Core.WebNext.Models.Utils;

/// <summary>
/// Helpers for files of the web application.
/// </summary>
public static class UtilsFile
{
    /// <summary>
    /// The text with every character not allowed in a file name (path separators included)
    /// replaced by "_", so it can serve as one file or folder name: "a/b:c" gives "a_b_c". Null
    /// stays null.
    /// </summary>
    public static string ReplaceInvalidCharacters(this string fileName)
    {
        if (fileName == null)
            return null;
        var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToHashSet();
        return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
    }

    /// <summary>
    /// Reads the stream to its end.
    /// </summary>
    public static async Task<byte[]> ReadAsyncFull(this Stream stream, CancellationToken cancellationToken = default)
    {
        using var memory = new MemoryStream();
        await stream.CopyToAsync(memory, cancellationToken);
        return memory.ToArray();
    }
}
