/*
 * Response for loading funds: availability flag, stored link, dictionary rows.
 */
using System.Data;

namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class FondsOutcomeDto
    {
        public bool isAvailable { get; set; }
        public int? link { get; set; }
        public DataTable list { get; set; }
    }
}
