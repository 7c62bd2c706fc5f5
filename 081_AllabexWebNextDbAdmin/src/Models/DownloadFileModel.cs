/*
 * Turns a client-supplied name into the server path of a backup, error-log archive or
 * software-objects archive. It decodes and cleans the name, builds the path from the user session,
 * and returns null when no file exists there.
 */
using System.IO;
using System.Web;
using Allabex.WebNext.Core;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.DbAdmin.Models;

public class DownloadFileModel : SqlAdminInnerModel
{
    public DownloadFileModel(
        IUserSessionAccessor userSessionAccessor,
        SqlAdminDataSourceStorage sqlAdminDataSourceStorage)
        : base(userSessionAccessor, sqlAdminDataSourceStorage)
    {
    }

    public string GetBackupFilePath(string fileName)
    {
        fileName = ProcessDownloadFileName(fileName);

        var fullServerBackupFilePath = this.SqlAdminPathProvider.FullServerBackupDbPath(
            UserSession,
            fileName);

        // A missing file yields null rather than an exception, so callers must check for null.
        return File.Exists(fullServerBackupFilePath) ? fullServerBackupFilePath : null;
    }

    public string GetErrorLogFilePath(string fileName)
    {
        fileName = ProcessDownloadFileName(fileName);

        var filePath = this.SqlAdminPathProvider.ErrorLogArchiveFilePath(
            UserSession,
            fileName);

        return File.Exists(filePath) ? filePath : null;
    }

    public string GetSoftwareObjectsFilePath(string fileName)
    {
        fileName = ProcessDownloadFileName(fileName);

        var filesPath = this.SqlAdminPathProvider.SoftwareObjectsArchiveFilePathPhis(
            UserSession,
            fileName);

        return File.Exists(filesPath) ? filesPath : null;
    }

    private static string ProcessDownloadFileName(string fileName)
    {
        // A null name stops here with BadHttpRequestException before reaching the path provider.
        if (fileName == null)
            throw new BadHttpRequestException("Filename empty");

        // Decoding runs first, so an encoded name such as "a%2Fb" reaches the replacement step as
        // "a/b".
        fileName = HttpUtility.UrlDecode(fileName);
        fileName = UtilsFile.ReplaceInvalidCharacters(fileName);

        return fileName;
    }
}
