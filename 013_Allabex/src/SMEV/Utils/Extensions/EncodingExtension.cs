using System.Text;

namespace Allabex.SMEV.Utils.Extensions;

public static class EncodingExtension
{
    private static UTF8Encoding _utf8;

    /// <summary>
    /// UTF-8 without a byte-order mark (the false argument), shared by the SMEV services.
    /// </summary>
    public static UTF8Encoding UTF8 => _utf8 ??= new UTF8Encoding(false);
}
