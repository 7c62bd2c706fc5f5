/*
 * Request naming a database and its session key for downloading software objects.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class DownloadSoftwareObjectsDto
    {
        public string dbSessionKey { get; set; }

        public string dbName { get; set; }
    }
}
