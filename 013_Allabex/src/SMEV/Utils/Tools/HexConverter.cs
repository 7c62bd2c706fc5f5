namespace Allabex.SMEV.Utils.Tools;

/// <summary>
/// Bytes as hexadecimal text.
/// </summary>
public static class HexConverter
{
    /// <summary>
    /// Two upper-case hex digits per byte, with no prefix or separators; null for null.
    /// </summary>
    public static string ToHexString(byte[] bytes)
    {
        return bytes == null ? null : Convert.ToHexString(bytes);
    }
}
