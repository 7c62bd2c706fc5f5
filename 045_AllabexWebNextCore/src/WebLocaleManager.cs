using System.Globalization;
using Allabex.Core.Localization;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core;

/// <summary>
/// Language of the web host: the SystemSettings:Locale setting of its configuration, ru-RU when
/// not set.
/// </summary>
public class WebLocaleManager : ILocaleManager
{
    private const string DefaultLocale = "ru-RU";

    public CultureInfo Culture => new CultureInfo(GetAppConfigLocaleSetting());

    /// <summary>
    /// The culture name the host is set to work in.
    /// </summary>
    public static string GetAppConfigLocaleSetting()
    {
        var locale = WebApplicationContext.Current?.Configuration?.GetSection("SystemSettings")["Locale"];
        return string.IsNullOrEmpty(locale) ? DefaultLocale : locale;
    }
}
