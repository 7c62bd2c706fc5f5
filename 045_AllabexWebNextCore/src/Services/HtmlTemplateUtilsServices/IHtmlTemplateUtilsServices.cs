/*
 * Supplies read-only values for HTML templates: the logo URL, favicon base paths, title and path
 * base.
 */
using Allabex.WebNext.Core.Configuration;

namespace Allabex.WebNext.Core.Services.HtmlTemplateUtilsServices;
public interface IHtmlTemplateUtilsServices
{
    string AppLogoUrl { get; }
    AppStyleFavIconsPaths FavIconsBasePath { get; }
    string AppTitle { get; }
    string PathBase { get; }
}
