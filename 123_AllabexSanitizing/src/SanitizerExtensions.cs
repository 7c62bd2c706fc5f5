using Allabex.Core.Data.Sanitizer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Sanitizing;

/// <summary>
/// Registration of the sanitizer.
/// </summary>
public static class SanitizerExtensions
{
    /// <summary>
    /// Registers <see cref="IHtmlSanitizer"/> with the settings of the section "Sanitizer".
    /// </summary>
    public static IServiceCollection AddSanitizer(this IServiceCollection services, IConfiguration configuration)
    {
        var settings = configuration.GetSection(SanitizerSettings.NAME).Get<SanitizerSettings>();
        services.AddSingleton<IHtmlSanitizer>(new HtmlSanitizerService(settings));
        return services;
    }
}
