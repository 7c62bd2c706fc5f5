/*
 * Request body carrying the product id for GetProductCvm.
 */
namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class ProductIdRequestDto
{
    public int id { get; set; }
}
