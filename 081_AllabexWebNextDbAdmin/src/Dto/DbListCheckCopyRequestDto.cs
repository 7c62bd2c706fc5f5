/*
 * Request on a tree node with a backup path and files keyed by name, each with its size.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbListCheckCopyRequestDto : DbListNodeBranchDataRequestDto
    {
        public CopyDbFilesDto files { get; set; }
        public string backupFilePath { get; set; }
    }
}
