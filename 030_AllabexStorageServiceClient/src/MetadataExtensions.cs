using Grpc.Core;

namespace Allabex.StorageService.Client;

/// <summary>
/// Look-ups in gRPC headers and trailers.
/// </summary>
public static class MetadataExtensions
{
    /// <summary>
    /// The string value of the last entry with the key (keys ignore case); false when there is none.
    /// </summary>
    public static bool TryGetValue(this Metadata metadata, string key, out string value)
    {
        value = metadata?.GetValue(key);
        return value != null;
    }
}
