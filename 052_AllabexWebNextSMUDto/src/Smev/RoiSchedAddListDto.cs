/*
 * Serializable wrapper whose Body lists RoiSchedAddDto entries, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.Smev;

[Serializable]
public class RoiSchedAddListDto
{
	public List<RoiSchedAddDto> Body { get; set; } = [];
}
