using System.Text;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// Byte array helpers of the SMEV services.
/// </summary>
public static class ByteArrayExtension
{
    /// <summary>
    /// The bytes as text: the encoding of a byte order mark when there is one, otherwise UTF-8.
    /// </summary>
    public static string GetString(this byte[] bytes)
    {
        if (bytes == null)
            return null;

        using var reader = new StreamReader(new MemoryStream(bytes), EncodingExtension.UTF8, detectEncodingFromByteOrderMarks: true);
        return reader.ReadToEnd();
    }
}
