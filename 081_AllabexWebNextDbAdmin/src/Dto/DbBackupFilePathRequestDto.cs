/*
 * Request that carries only the path of a database backup file.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbBackupFilePathRequestDto
    {
        public string filePath { get; set; }
    }
}
