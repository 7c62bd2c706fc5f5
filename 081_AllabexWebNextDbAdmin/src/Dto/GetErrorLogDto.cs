/*
 * Names an archive; the software-object request reuses the same single field.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class GetErrorLogDto
    {
        public string archiveName;
    }

    public class GetSoftwareObjectDto : GetErrorLogDto { }
}
