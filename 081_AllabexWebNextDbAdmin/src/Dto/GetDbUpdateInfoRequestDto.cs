/*
 * Request for database update info, selected by a mode string and a guid.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    public class GetDbUpdateInfoRequestDto
    {
        public string mode { get; set; }

        public string guid { get; set; }
    }
}
