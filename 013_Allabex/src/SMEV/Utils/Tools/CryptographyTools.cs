using System.Security.Cryptography;

namespace Allabex.SMEV.Utils.Tools;

/// <summary>
/// Hashes of files.
/// </summary>
public static class CryptographyTools
{
    /// <summary>
    /// The MD5 hash of the file's content as 32 uppercase hex digits.
    /// </summary>
    public static string GetMD5String(string file)
    {
        using var stream = File.OpenRead(file);
        using var md5 = MD5.Create();
        return Convert.ToHexString(md5.ComputeHash(stream));
    }
}
