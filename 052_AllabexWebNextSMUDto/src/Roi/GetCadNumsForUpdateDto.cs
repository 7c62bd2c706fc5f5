/*
 * Data carrier holding a list of integer links, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.Roi;

public class GetCadNumsForUpdateDto
{
	public List<int> links { get; set; } = [];
}
