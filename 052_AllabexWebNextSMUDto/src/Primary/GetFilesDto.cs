/*
 * Serializable carrier for a single integer link, zero by default.
 */
namespace Allabex.WebNext.SMU.Dto.Primary;

[Serializable]
public class GetFilesDto
{
	public int link { get; set; }
}
