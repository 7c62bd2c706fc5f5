/*
 * Resolves the paths of branding images and favicons for the current app style. The constructor
 * reads the style options once: the style type's enum description becomes the subfolder name, and
 * a non-empty BaseUrl replaces both base paths and drops that subfolder. Each logo property and
 * each tag in FavIcons goes through BuildFilePath. BuildFilePath prefers a configured override
 * folder when the file exists under the web root, and otherwise falls back to the base path.
 */
using System.IO;
using System.Text;
using Allabex.Core;
using Allabex.Core.Utils;
using Allabex.Utilities;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Configuration;

public class AppStyle
{
    public AppStyleImagesPaths ImagesPaths;
    public AppStyleFavIconsPaths FavIconsPaths;

    /// <summary>
    /// Default base for image files. It is readonly, but the constructor may replace it when
    /// BaseUrl is set.
    /// </summary>
    private readonly string BASE_IMAGES_PATH = "dist/resources/images/app-style";
    private readonly string BASE_FAVICONS_PATH = "dist/resources/favicons";

    public AppStyle(IOptions<AppStyleOptions> options)
    {
        Type        = options.Value.Type;
        // The enum description names the style's subfolder under each default base path.
        FolderName  = Type.GetEnumDescription()!;

        if (!string.IsNullOrEmpty(options.Value.BaseUrl))
        {
            // With a BaseUrl, the style subfolder is dropped: Path.Combine skips the empty
            // segment, so files sit directly under the images or favicons folder.
            FolderName         = string.Empty;
            BASE_IMAGES_PATH   = Path.Combine(options.Value.BaseUrl, "images");
            BASE_FAVICONS_PATH = Path.Combine(options.Value.BaseUrl, "favicons");
        }

        ImagesPaths   = options.Value.ImagesPaths;
        FavIconsPaths = options.Value.FavIconsPaths;
    }

    private AppStyleType Type { get; }
    private string       FolderName { get; }

    public string TextLogo
    {
        get => BuildFilePath(
            "text-logo.png",
            ImagesPaths?.TextLogo,
            FileType.Image);
    }

    public string DisconnectLogo
    {
        get => BuildFilePath(
            "disconnect-logo.png",
            ImagesPaths?.DisconnectLogo,
            FileType.Image);
    }

    public string LogoLight
    {
        get => BuildFilePath(
            "logo-light.svg",
            ImagesPaths?.LogoLight,
            FileType.Image);
    }

    public string Logo
    {
        get => BuildFilePath(
            "logo.svg",
            ImagesPaths?.Logo,
            FileType.Image);
    }

    public string MailLogo
    {
        get => BuildFilePath(
            "mail-logo.png",
            ImagesPaths?.Logo,
            FileType.Image);
    }

    /// <summary>
    /// Returns the head markup as one string of link tags and a tile meta tag, joined with no
    /// separator. Each href is resolved independently, so overrides and defaults can mix.
    /// </summary>
    public string FavIcons()
    {
        var builder = new StringBuilder();

        builder.Append(
            $"<link rel=\"icon\" type=\"image/x-icon\" href=\"{
                BuildFilePath(
                    "favicon.ico",
                    FavIconsPaths?.FavIcon,
                    FileType.Favicon)}\">");

        builder.Append(
            $"<link rel=\"shortcut icon\" type=\"image/x-icon\" href=\"{
                BuildFilePath(
                    "favicon.ico",
                    FavIconsPaths?.ShortCutFavIcon,
                    FileType.Favicon)}\">");

        builder.Append(
            $"<link rel=\"apple-touch-icon\" sizes=\"180x180\" href=\"{
                BuildFilePath(
                    "apple-touch-icon.png",
                    FavIconsPaths?.AppleTouch,
                    FileType.Favicon)}\">");

        builder.Append(
            $"<link rel=\"icon\" type=\"image/png\" sizes=\"32x32\" href=\"{
                BuildFilePath(
                    "favicon-32x32.png",
                    FavIconsPaths?.FavIcon32,
                    FileType.Favicon)}\">");

        builder.Append(
            $"<link rel=\"icon\" type=\"image/png\" sizes=\"16x16\" href=\"{
                BuildFilePath(
                    "favicon-16x16.png",
                    FavIconsPaths?.FavIcon16,
                    FileType.Favicon)}\">");

        builder.Append(
            $"<link rel=\"mask-icon\" href=\"{
                BuildFilePath(
                    "safari-pinned-tab.svg",
                    FavIconsPaths?.SafariPinnedTab,
                    FileType.Favicon)}\" color=\"#5bbad5\">");

        builder.Append(
            $" <meta name=\"msapplication-TileImage\" content=\"{
                BuildFilePath(
                    "mstile-144x144.png",
                    FavIconsPaths?.MsTile,
                    FileType.Favicon)}\">");

        return builder.ToString();
    }

    /// <summary>
    /// Uses the override folder only if it is non-empty and the file exists on disk. For example,
    /// with override "custom" and "logo.svg", it checks WebRootPath/custom/logo.svg and returns
    /// "custom/logo.svg" without the web root. Otherwise it returns the base path, the style folder
    /// and the file name. The disk check runs on every property read.
    /// </summary>
    private string BuildFilePath(string fileName, string? pathToFile, FileType fileType)
    {
        var newPath = fileType == FileType.Image ? BASE_IMAGES_PATH : BASE_FAVICONS_PATH;
        if (!string.IsNullOrEmpty(pathToFile) && File.Exists(Path.Combine(BaseServiceContext.WebRootPath, pathToFile, fileName)))
            return Path.Combine(pathToFile, fileName);
        return Path.Combine(newPath, FolderName, fileName);
    }
}
