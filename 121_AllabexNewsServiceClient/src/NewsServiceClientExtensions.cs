using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.NewsService.Client;

/// <summary>
/// Registration of the news service client.
/// </summary>
public static class NewsServiceClientExtensions
{
    /// <summary>
    /// Registers <see cref="INewsServiceClient"/> for the service of the section "NewsService".
    /// Without its Url nothing is registered, so the news service is off.
    /// </summary>
    public static IServiceCollection AddHttpNewsServiceClient(this IServiceCollection services, IConfiguration configuration)
    {
        var url = configuration.GetSection(NewsServiceSettings.NAME).Get<NewsServiceSettings>()?.Url;
        if (string.IsNullOrEmpty(url))
            return services;

        // Paths of the service are relative, so the base address ends with a slash.
        services.AddHttpClient<INewsServiceClient, HttpNewsServiceClient>(client => client.BaseAddress = new Uri(url.EndsWith('/') ? url : url + "/"));
        return services;
    }
}
