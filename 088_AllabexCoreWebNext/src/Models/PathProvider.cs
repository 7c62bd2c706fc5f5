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
    /// Folder the client's uploads are put in (a folder per upload, named by its id) before they are
    /// used; made when missing.
    /// </summary>
    public static string GetCommonPhysicalToUploads()
    {
        var folder = Path.Combine(PhysicalPath, "temp", "Uploads");
        Directory.CreateDirectory(folder);
        return folder;
    }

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
    /// Folder of the files of document exchange: "Incomes" holds the files users upload for import
    /// (a folder per upload), "Unload" the exported files offered for download (a folder per export).
    /// </summary>
    public static string EodRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "App_Data", "EOD");

    /// <summary>
    /// The folder of an upload for import, made when missing.
    /// </summary>
    public static string IncomesEodFolderPathPhis(string folderName)
    {
        var folder = Path.Combine(EodRoot, "Incomes", folderName);
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Path of an uploaded file in the folder of its upload.
    /// </summary>
    public static string IncomesEodFilesPathPhis(string folderName, string fileName)
    {
        return Path.Combine(IncomesEodFolderPathPhis(folderName), fileName);
    }

    /// <summary>
    /// Path of an exported file in the folder of its export, the folder made when missing.
    /// </summary>
    public static string EodUnloadFilePathPhis(string sessionId, string fileName)
    {
        var folder = Path.Combine(EodRoot, "Unload", sessionId);
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, fileName);
    }

    /// <summary>
    /// Link the user downloads an exported file by (served by the EOD controller).
    /// </summary>
    public static string EodDownloadUrl(string sessionId, string fileName)
    {
        return $"EOD/DownloadFile?sessionId={Uri.EscapeDataString(sessionId)}&fileName={Uri.EscapeDataString(fileName)}";
    }

    /// <summary>
    /// Address the folders of the users' built reports are served under.
    /// </summary>
    public static string RepGenVirtualRoot { get; set; } = "/RepGen";

    /// <summary>
    /// Address of the user's folder of built reports.
    /// </summary>
    public static string UserRepGenVirtual(UserSession user)
    {
        return $"{RepGenVirtualRoot}/{user.Id}";
    }

    /// <summary>
    /// A working folder under <see cref="PhysicalPath"/>, e.g. ("temp", "MRX") gives the folder of the
    /// editor's hibernated documents; not made here.
    /// </summary>
    public static string GetSpecialTempFolder(string tempFolder, string name)
    {
        return Path.Combine(PhysicalPath, tempFolder, name);
    }

    /// <summary>
    /// File name of a path written with either kind of separator, so a Windows path read on Linux
    /// gives its file name too: "UPLOAD\\2024\\a.xlsx" gives "a.xlsx".
    /// </summary>
    public static string GetFileNamePlatformSafe(string path)
    {
        return Path.GetFileName(path?.Replace('\\', '/'));
    }

    /// <summary>
    /// The user's own folder of kept files (saved copies of edited documents, templates opened for
    /// editing): under <see cref="PhysicalPath"/>, "temp/Users/&lt;user id&gt;"; made when missing.
    /// </summary>
    public static string UserPhysical(UserSession user)
    {
        var folder = Path.Combine(PhysicalPath, "temp", "Users", user.Id.ToString());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// The user's folder of uploaded and prepared files (under <see cref="PhysicalPath"/>, "temp/Uploads/&lt;user id&gt;"), made when missing.
    /// </summary>
    public static string GetUserPhysicalToUploads(UserSession user)
    {
        var folder = Path.Combine(PhysicalPath, "temp", "Uploads", user.Id.ToString());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// A working folder of the user's files for the file archive (cards), named (e.g. by the task id
    /// building them): under <see cref="PhysicalPath"/>, "temp/Ecard/&lt;user id&gt;/&lt;name&gt;"; made when missing.
    /// </summary>
    public static string GetEcardTempDirectory(UserSession user, string name)
    {
        var folder = Path.Combine(PhysicalPath, "temp", "Ecard", user.Id.ToString(), name);
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// The user's folder of uploaded and prepared files (<see cref="GetUserPhysicalToUploads"/>).
    /// </summary>
    public static string GetUserPhysicalUploads(UserSession user)
    {
        return GetUserPhysicalToUploads(user);
    }
}
