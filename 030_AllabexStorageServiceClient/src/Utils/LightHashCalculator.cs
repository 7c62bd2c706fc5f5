/*
 * Hashes a stream with the named algorithm and returns the result as text, passing the work to
 * shared hashing helpers.
 */
using Allabex.StorageService.Common.Interfaces;
using System.Security.Cryptography;
using HashUtils = Allabex.StorageService.Common.Utils;

namespace Allabex.StorageService.Client.Utils;

public class LightHashCalculator : IHashCalculator
{
#pragma warning disable CS1998
    /// <inheritdoc/>
    public async Task<string> HashAsync(Stream dataStream, string algorithm, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrEmpty(algorithm))
            throw new ArgumentException("No algorithm specified.");

        if (dataStream == null)
            throw new ArgumentNullException(nameof(dataStream));
        
        // Lower-casing lets "SHA256", the client's default name, match the "sha256" branch.
        switch (algorithm.ToLower())
        {
            case "md5": return HashUtils.GetString(await HashUtils.ComputeMD5HashAsync(dataStream, cancellationToken));
            case "sha256": return HashUtils.GetString(await HashUtils.ComputeSHA256HashAsync(dataStream, cancellationToken));
            case "sha1":
            // The dotted identifier is a second accepted name for the SHA-1 branch.
            case "1.3.14.3.2.2": return HashUtils.GetString(await HashUtils.ComputeSHA1HashAsync(dataStream, cancellationToken));
            // Any other algorithm name ends in a plain Exception, not an ArgumentException.
            default: throw new Exception("Hash function '" + algorithm + "' not supported");
        }
    }
#pragma warning restore CS1998
}
