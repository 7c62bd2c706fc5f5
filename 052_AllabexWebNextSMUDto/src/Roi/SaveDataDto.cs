/*
 * Wraps a list of ObjectDictValueDto records, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.Roi;

public class SaveDataDto
{
	public List<ObjectDictValueDto> values { get; set; } = [];
}
