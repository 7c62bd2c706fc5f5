using Microsoft.Extensions.Primitives;

namespace Allabex.SafeListFilter.Interfaces;

/// <summary>
/// Finds the address of the client behind the trusted proxies of the safe list.
/// </summary>
public interface ISafeListService
{
    /// <summary>
    /// The client's address: from X-Forwarded-For when the request came through a trusted proxy,
    /// else the address the request came from. isFake tells that the request carried
    /// X-Forwarded-For from an address outside the safe list, which is not believed.
    /// </summary>
    string GetRemoteIpAddress(string remoteAddress, StringValues forwardedFor, out bool isFake);
}
