/*
 * Request carrying a DataTable of the processes selected to be killed.
 */
namespace Allabex.WebNext.DbAdmin.Dto
{
    using System.Data;

    public class DbProccessKillRequestDto
    {
        public DataTable processes { get; set; }
    }
}
