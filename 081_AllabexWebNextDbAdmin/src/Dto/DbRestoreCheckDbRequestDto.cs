/*
 * Restore-check request with the target database name, backup file info as a DataTable, the backup
 * path, and an optional restore-users flag that stays null when not sent.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Data;

    public class DbRestoreCheckDbRequestDto
    {
        public string dbName { get; set; }

        public DataTable backupFileInfo { get; set; }

        public string backupFilePath { get; set; }

        public bool? restoreUsers { get; set; }
    }
}
