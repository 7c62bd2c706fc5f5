/*
 * Object code and property code strings, both empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.SettingsManager;

public class GetValueDto
{
	public string objCode { get; set; } = "";
	public string propCode { get; set; } = "";
}
