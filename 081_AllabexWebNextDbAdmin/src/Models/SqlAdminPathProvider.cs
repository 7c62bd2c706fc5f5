using System.IO;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.DbAdmin.Models
{
    /// <summary>
    /// Folders of the SQL administrator on the web server's disk, one set per user under
    /// "SqlAdmin/&lt;user id&gt;" of the web application's temp folder: backups copied from the database
    /// server, error log archives and software objects archives. Folders are made when missing.
    /// </summary>
    public class SqlAdminPathProvider
    {
        private static string UserFolder(UserSession user, string name)
        {
            var folder = Path.Combine(PathProvider.TempPath, "SqlAdmin", user.Id.ToString(), name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Path of a backup file kept on the web server.
        /// </summary>
        public string FullServerBackupDbPath(UserSession user, string fileName)
        {
            return Path.Combine(UserFolder(user, "Backup"), fileName);
        }

        /// <summary>
        /// Folder the server's error logs of one archive are gathered in before they are packed.
        /// </summary>
        public string DbListServerErrorLogArchFilePathPhis(UserSession user, string archiveName)
        {
            return Path.Combine(UserFolder(user, "ErrorLog"), archiveName);
        }

        /// <summary>
        /// Path of the zip archive of the error logs gathered in the folder of that name (the folder
        /// path or its bare name give the same archive).
        /// </summary>
        public string ErrorLogArchiveFilePath(UserSession user, string archiveName)
        {
            return Path.Combine(UserFolder(user, "ErrorLog"), Path.GetFileName(archiveName) + ".zip");
        }

        /// <summary>
        /// Path of the zip archive of a database's software objects, by the archive name without
        /// extension.
        /// </summary>
        public string SoftwareObjectsArchiveFilePathPhis(UserSession user, string archiveName)
        {
            return Path.Combine(UserFolder(user, "SoftwareObjects"), archiveName + ".zip");
        }

        /// <summary>
        /// Path of the backup file the database server writes: the backup's folder and file name.
        /// </summary>
        public string FullBackupPath(BackupDataBaseParams backupParams)
        {
            return Path.Combine(backupParams.backupPath ?? "", backupParams.backupFilename);
        }

        /// <summary>
        /// Path the backup's file is kept under on the web server.
        /// </summary>
        public string FullServerBackupDbPath(UserSession user, BackupDataBaseParams backupParams)
        {
            return FullServerBackupDbPath(user, Path.GetFileName(backupParams.backupFilename));
        }

        /// <summary>
        /// Folder the software objects of databases are written to and packed in.
        /// </summary>
        public string SoftwareObjectsArchiveFolderPathPhis(UserSession user)
        {
            return UserFolder(user, "SoftwareObjects");
        }
    }
}
