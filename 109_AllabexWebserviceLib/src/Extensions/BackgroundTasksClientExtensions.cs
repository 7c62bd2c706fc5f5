using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Webservice.Lib.Extensions;

/// <summary>
/// Clients of the background tasks services (print, ...).
/// </summary>
public static class BackgroundTasksClientExtensions
{
    /// <summary>
    /// Registers the typed HTTP client of the background tasks service named by the configuration
    /// section (e.g. "Print": its "Url"). Without an address nothing is registered and the answer is
    /// false: the service is not enabled.
    /// </summary>
    public static bool AddBackgroundTasksClient<TClient>(this IServiceCollection services, IConfiguration configuration, string name)
        where TClient : class
    {
        var url = configuration.GetSection(name)["Url"];
        if (string.IsNullOrWhiteSpace(url))
            return false;

        services.AddHttpClient<TClient>(client => client.BaseAddress = new Uri(url.EndsWith('/') ? url : url + "/"));
        return true;
    }
}
