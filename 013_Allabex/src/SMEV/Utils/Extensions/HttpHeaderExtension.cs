using System.Net.Http.Headers;

namespace Allabex.SMEV.Utils.Extensions;

/// <summary>
/// HTTP header helpers of the SMEV services.
/// </summary>
public static class HttpHeaderExtension
{
    /// <summary>
    /// Adds a name=value parameter to the parameters of a header.
    /// </summary>
    public static void Add(this ICollection<NameValueHeaderValue> parameters, string name, string value)
    {
        parameters.Add(new NameValueHeaderValue(name, value));
    }
}
