using Allabex.Core.WebNext.Models.Core;

namespace Allabex.Core.WebNext.Models;

/// <summary>
/// Folders of the web application on disk: each user's folder of built reports, under
/// <see cref="RepGenRoot"/>.
/// </summary>
public class PathProvider
{
    /// <summary>
    /// Folder holding the report folders of all users.
    /// </summary>
    public static string RepGenRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "App_Data", "RepGen");

    /// <summary>
    /// Root folder of the web application on disk; its "temp" folder holds the users' working files.
    /// </summary>
    public static string PhysicalPath { get; set; } = AppContext.BaseDirectory;

    /// <summary>
    /// The user's folder of built reports, made when missing; with a file name, the path of that file
    /// in it.
    /// </summary>
    public static string UserRepGenPhysical(UserSession user, string fileName = null)
    {
        var folder = Path.Combine(RepGenRoot, user.Id.ToString());
        Directory.CreateDirectory(folder);
        return string.IsNullOrEmpty(fileName) ? folder : Path.Combine(folder, fileName);
    }

    /// <summary>
    /// File name of a path written with either kind of separator, so a Windows path read on Linux
    /// gives its file name too: "UPLOAD\\2024\\a.xlsx" gives "a.xlsx".
    /// </summary>
    public static string GetFileNamePlatformSafe(string path)
    {
        return Path.GetFileName(path?.Replace('\\', '/'));
    }
}
