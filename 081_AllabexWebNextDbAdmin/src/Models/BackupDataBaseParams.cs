/*
 * Plain data holder for database backup options; both flags default to false unless set.
 */
namespace Allabex.WebNext.DbAdmin.Models
{
    public class BackupDataBaseParams
    {
        public string dbName;
        public string backupFilename;
        public string backupPath;
        public bool saveOnServer = false;
        public bool compression = false;
    }
}
