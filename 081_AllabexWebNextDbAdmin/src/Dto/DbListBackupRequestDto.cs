/*
 * Request naming a database and the backup file path to use for it.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbListBackupRequestDto
    {        
        public string dbName { get; set; }
                
        public string backupFilePath { get; set; }
    }
}
