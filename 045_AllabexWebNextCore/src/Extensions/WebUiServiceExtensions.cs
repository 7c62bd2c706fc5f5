using Allabex.WebNext.Core.Services.AppStyleProvider;
using Allabex.WebNext.Core.Services.HtmlTemplateUtilsServices;
using Allabex.WebNext.Core.Services.NextBundlerManifest;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.Extensions;

/// <summary>
/// Registration of the services the pages of the web client are built with.
/// </summary>
public static class WebUiServiceExtensions
{
    /// <summary>
    /// The values the page template shows (title, logo, favicons, path base).
    /// </summary>
    public static IServiceCollection AddHtmlTemplateService(this IServiceCollection services)
    {
        return services.AddSingleton<IHtmlTemplateUtilsServices, HtmlTemplateUtilsServices>();
    }

    /// <summary>
    /// The script and style entries of the front-end bundle, read from its manifest.
    /// </summary>
    public static IServiceCollection AddNextBundlerManifestService(this IServiceCollection services)
    {
        return services.AddSingleton<INextBundlerManifest, NextBundlerManifest>();
    }

    /// <summary>
    /// The logos and favicons of the configured style.
    /// </summary>
    public static IServiceCollection AddAppStyleService(this IServiceCollection services)
    {
        return services.AddSingleton<IAppStyleProvider, AppStyleProvider>();
    }
}
