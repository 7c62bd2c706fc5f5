/*
 * Request wrapping the parameters of a database backup to be checked.
 */
namespace Allabex.WebNext.DbAdmin.Dto.Request
{
    using Allabex.WebNext.DbAdmin.Models;

    public class DbListCheckBackupRequestDto
    {
        public BackupDataBaseParams backupParams { get; set; }
    }
}
