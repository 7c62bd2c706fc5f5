/*
 * Serializable carrier for one CadNum string, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.Smev;

[Serializable]
public class RoiSchedAddDto
{
	public string CadNum { get; set; } = "";
}
