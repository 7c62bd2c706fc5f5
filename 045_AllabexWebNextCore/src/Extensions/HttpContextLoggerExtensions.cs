using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// Loggers of the services of a request.
/// </summary>
public static class HttpContextLoggerExtensions
{
    /// <summary>
    /// A logger of the category T from the request's logger factory; null when the request has
    /// none.
    /// </summary>
    public static ILogger<T> CreateLogger<T>(this HttpContext context)
    {
        return context?.RequestServices?.GetService<ILoggerFactory>()?.CreateLogger<T>();
    }
}
