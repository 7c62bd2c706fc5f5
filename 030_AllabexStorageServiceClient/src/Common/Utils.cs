using System.Security.Cryptography;
using System.Text;

namespace Allabex.StorageService.Common;

/// <summary>
/// Hash helpers of the storage service. A seekable stream is hashed from its start and left at
/// its start, so it can be sent or read again after hashing.
/// </summary>
public static class Utils
{
    public static Task<byte[]> ComputeMD5HashAsync(Stream stream, CancellationToken cancellationToken = default)
    {
        return ComputeAsync(MD5.Create(), stream, cancellationToken);
    }

    public static Task<byte[]> ComputeSHA1HashAsync(Stream stream, CancellationToken cancellationToken = default)
    {
        return ComputeAsync(SHA1.Create(), stream, cancellationToken);
    }

    public static Task<byte[]> ComputeSHA256HashAsync(Stream stream, CancellationToken cancellationToken = default)
    {
        return ComputeAsync(SHA256.Create(), stream, cancellationToken);
    }

    /// <summary>
    /// Lowercase hex of the hash bytes.
    /// </summary>
    public static string GetString(byte[] hash)
    {
        var builder = new StringBuilder(hash.Length * 2);
        foreach (var b in hash)
        {
            builder.Append(b.ToString("x2"));
        }
        return builder.ToString();
    }

    private static async Task<byte[]> ComputeAsync(HashAlgorithm algorithm, Stream stream, CancellationToken cancellationToken)
    {
        using (algorithm)
        {
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
            var hash = await algorithm.ComputeHashAsync(stream, cancellationToken).ConfigureAwait(false);
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
            return hash;
        }
    }
}
