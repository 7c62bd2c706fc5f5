/*
 * Data carrier holding a list of integer links, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto;

public class OtherDocsSaveStageDto
{
	public List<int> links { get; set; } = [];
}
