/*
 * Product and component ids used to find the component's initial owner.
 */
namespace Allabex.WebNext.Bugzilla.Controllers.Dto;

public class GetComponentDefaultAssigneeRequestDto
{
    public int componentId { get; set; }
    public int productId { get; set; }
}
