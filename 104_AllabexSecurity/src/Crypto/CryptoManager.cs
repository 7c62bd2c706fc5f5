using System.Security.Cryptography;
using System.Text;

namespace Allabex.Security.Crypto;

/// <summary>
/// Protects secrets kept at rest (passwords in settings, stored procedure texts) so that only
/// this machine can read them back. On Windows this is the machine's data protection (DPAPI);
/// elsewhere AES-GCM with a random machine key kept in a file readable by its owner only
/// (ALLABEX_KEY_FILE, or .allabex/protect.key under the user's home).
/// </summary>
public static class CryptoManager
{
    private const int NonceSize = 12;
    private const int TagSize = 16;
    private static readonly object s_keyLock = new object();
    private static byte[] s_key;

    /// <summary>
    /// The SHA-256 hash of the data as the checksum S3 storage takes with an object
    /// (ChecksumSHA256): Base64 text of the 32 hash bytes.
    /// </summary>
    public static string ComputeSHA256HashBase32(byte[] data)
    {
        return Convert.ToBase64String(SHA256.HashData(data));
    }

    /// <summary>
    /// The hash of the text's UTF-8 bytes, as <see cref="ComputeSHA256HashBase32(byte[])"/> gives it
    /// (a password is sent to the authorization service so, never in plain text).
    /// </summary>
    public static string ComputeSHA256HashBase32(string text)
    {
        return ComputeSHA256HashBase32(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// The text protected and written as Base64; null stays null.
    /// </summary>
    public static string Protect(string value)
    {
        if (value == null) return null;
        var data = Encoding.UTF8.GetBytes(value);
        return Convert.ToBase64String(Protect(data));
    }

    /// <summary>
    /// The text back from <see cref="Protect(string)"/>; null stays null. Text protected on
    /// another machine, or altered, throws CryptographicException.
    /// </summary>
    public static string Unprotect(string protectedValue)
    {
        if (protectedValue == null) return null;
        var data = Convert.FromBase64String(protectedValue);
        return Encoding.UTF8.GetString(Unprotect(data));
    }

    private static byte[] Protect(byte[] data)
    {
        if (OperatingSystem.IsWindows())
            return ProtectedData.Protect(data, null, DataProtectionScope.LocalMachine);

        var nonce = RandomNumberGenerator.GetBytes(NonceSize);
        var cipher = new byte[data.Length];
        var tag = new byte[TagSize];
        using (var aes = new AesGcm(GetKey(), TagSize))
            aes.Encrypt(nonce, data, cipher, tag);
        return nonce.Concat(tag).Concat(cipher).ToArray();
    }

    private static byte[] Unprotect(byte[] data)
    {
        if (OperatingSystem.IsWindows())
            return ProtectedData.Unprotect(data, null, DataProtectionScope.LocalMachine);

        if (data.Length < NonceSize + TagSize)
            throw new CryptographicException("Защищённое значение повреждено.");
        var nonce = data.AsSpan(0, NonceSize);
        var tag = data.AsSpan(NonceSize, TagSize);
        var cipher = data.AsSpan(NonceSize + TagSize);
        var plain = new byte[cipher.Length];
        using (var aes = new AesGcm(GetKey(), TagSize))
            aes.Decrypt(nonce, cipher, tag, plain);
        return plain;
    }

    private static byte[] GetKey()
    {
        lock (s_keyLock)
        {
            if (s_key != null) return s_key;

            var path = Environment.GetEnvironmentVariable("ALLABEX_KEY_FILE");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".allabex", "protect.key");

            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                using (var stream = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                    stream.Write(RandomNumberGenerator.GetBytes(32));
                File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }

            s_key = File.ReadAllBytes(path);
            return s_key;
        }
    }
}
