/*
 * Gathers values that HTML page templates need. The application root path is read once from
 * options when the service is built. Logo and favicon paths are fetched from the style provider on
 * every read. The title is built from the current web application context on first access and then
 * cached.
 */
using Allabex.WebNext.Core.Configuration;
using Allabex.WebNext.Core.Services.AppStyleProvider;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Services.HtmlTemplateUtilsServices
{
    public class HtmlTemplateUtilsServices : IHtmlTemplateUtilsServices
    {
        private readonly IAppStyleProvider m_appStyleProvider;
        /// <summary>
        /// Stays null until AppTitle is first read, so the null-coalescing assignment builds the
        /// title once per instance; two threads reading it at the same moment may each build it.
        /// </summary>
        private string m_appTitle;

        public HtmlTemplateUtilsServices(
            IAppStyleProvider appStyleProvider,
            IOptions<PathBaseOptions> pathBaseOptions)
        {
            PathBase = pathBaseOptions.Value.PathBase;
            m_appStyleProvider = appStyleProvider;
        }

        /// <summary>
        /// Относительный путь до полной версии логотипа.
        /// </summary>
        public string AppLogoUrl => m_appStyleProvider.LoaderLogo;

        /// <summary>
        /// Относительные пути до иконок FavIcon.
        /// </summary>
        public AppStyleFavIconsPaths FavIconsBasePath => m_appStyleProvider.FavIconsPath;

        /// <summary>
        /// Заголовок приложения.
        /// </summary>
        public string AppTitle => m_appTitle ?? (m_appTitle = GetAppTitle());
        private static string GetAppTitle()
        {
            WebApplicationContext context = WebApplicationContext.Current;
            string appVersion = context.ApplicationVersion;
            string appName = context.AppName;

            // No space follows the prefix, so name "App" and version "1.0" give "[DEBUG]App 1.0"
            // in a debug build and "App 1.0" otherwise.
            string isDebug = (AppStatus.IsDebug() ? "[DEBUG]" : "");
            string title = isDebug + appName + " " + appVersion;

            return title;
        }

        /// <summary>
        /// Путь до корня приложения
        /// </summary>
        public string PathBase { get; }
    }
}
