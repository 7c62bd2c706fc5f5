using Allabex.WebNext.Core.Configuration;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Services.AppStyleProvider;

/// <summary>
/// The appearance of the configured style (<see cref="AppStyle"/>): its logos and favicons.
/// </summary>
public class AppStyleProvider : IAppStyleProvider
{
    private readonly AppStyle m_appStyle;

    public AppStyleProvider(IOptions<AppStyleOptions> options)
    {
        m_appStyle = new AppStyle(options);
    }

    public AppStyleFavIconsPaths FavIconsPath => m_appStyle.FavIconsPaths ?? new AppStyleFavIconsPaths();

    public string LoaderLogo => m_appStyle.Logo;

    public string MailLogo => m_appStyle.MailLogo;
}
