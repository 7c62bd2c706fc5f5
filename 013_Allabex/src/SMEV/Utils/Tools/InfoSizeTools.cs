using System.Globalization;

namespace Allabex.SMEV.Utils.Tools;

/// <summary>
/// Sizes of information (bytes) as text.
/// </summary>
public static class InfoSizeTools
{
    private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB", "PB" };

    /// <summary>
    /// The size in the largest unit of 1024 it reaches, with two decimals: 1536 gives "1.50 KB", 512
    /// gives "512 B".
    /// </summary>
    public static string FormatSize(long bytes)
    {
        double size = bytes;
        var unit = 0;
        while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
        {
            size /= 1024;
            unit++;
        }
        return unit == 0
            ? string.Format(CultureInfo.InvariantCulture, "{0} {1}", bytes, Units[0])
            : string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", size, Units[unit]);
    }
}
