/*
 * Data carrier holding one code string, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.Smev;

public class GetObjServiceAdrDto
{
	public string code { get; set; } = "";
}
