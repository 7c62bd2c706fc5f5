using Microsoft.AspNetCore.Http;

namespace Allabex.Poib.Connector;

/// <summary>
/// Recognises requests of users who come from the POIB: they carry the uuid of their profile in an
/// HTTP header.
/// </summary>
public static class PoibRequestExtensions
{
    /// <summary>
    /// Header with the uuid of the user's POIB profile.
    /// </summary>
    public const string UUID_HEADER = "X-Poib-Uuid";

    /// <summary>
    /// True when the request carries a non-empty profile uuid, given in <paramref name="uuid"/>.
    /// </summary>
    public static bool IsPoibRequest(this HttpRequest request, out string? uuid)
    {
        uuid = request.Headers[UUID_HEADER].FirstOrDefault();
        return !string.IsNullOrWhiteSpace(uuid);
    }
}
