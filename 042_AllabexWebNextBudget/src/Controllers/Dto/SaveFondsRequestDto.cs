/*
 * Request body for saving funds; a null link means clear them.
 */
namespace Allabex.WebNext.Budget.Controllers.Dto
{
    public class SaveFondsRequestDto
    {
        public int? link { get; set; }
    }
}
