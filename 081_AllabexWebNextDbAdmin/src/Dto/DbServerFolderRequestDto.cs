/*
 * Request for a server folder by key, optionally listing only subfolders.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DbServerFolderRequestDto
    {
        public string folderKey { get; set; }

        public bool showOnlyFolders { get; set; }
    }
}
