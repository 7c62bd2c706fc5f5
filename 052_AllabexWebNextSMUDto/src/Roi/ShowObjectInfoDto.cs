/*
 * Serializable carrier for a single integer link, zero by default.
 */
namespace Allabex.WebNext.SMU.Dto.Roi;

[Serializable]
public class ShowObjectInfoDto
{
	public int link { get; set; }
}
