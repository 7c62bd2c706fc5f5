/*
 * Request body with a single integer, num, and no other members.
 */
namespace Allabex.WebNext.Budget.Controllers.Dto;

public class CorrSelectionRequestDto
{
    public int num { get; set; }
}
