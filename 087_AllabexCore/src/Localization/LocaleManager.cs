using System.Globalization;

namespace Allabex.Core.Localization
{
    /// <summary>
    /// The application's language: the culture of the process unless one is given.
    /// </summary>
    public class LocaleManager : ILocaleManager
    {
        public LocaleManager() : this(CultureInfo.CurrentUICulture)
        {
        }

        public LocaleManager(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }
    }
}
