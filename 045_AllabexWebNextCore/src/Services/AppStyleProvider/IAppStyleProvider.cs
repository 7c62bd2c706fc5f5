/*
 * Exposes the current app style's favicon paths, loader logo and mail logo, all read-only.
 */
using Allabex.WebNext.Core.Configuration;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Core.Services.AppStyleProvider;
public interface IAppStyleProvider
{
    AppStyleFavIconsPaths FavIconsPath { get; }
    string LoaderLogo { get; }
    string MailLogo { get; }
}
