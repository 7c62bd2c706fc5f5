/*
 * Two integer link lists, plus mode as a public field rather than a property.
 */
namespace Allabex.WebNext.SMU.Dto.Roi;

public class LoadObjectsDto
{
	public List<int> linksRoi { get; set; } = [];
	public List<int> linksObj { get; set; } = [];
	public int mode = 0;
}
