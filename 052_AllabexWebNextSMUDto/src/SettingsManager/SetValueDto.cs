/*
 * Object code, property code and value strings, all empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.SettingsManager;

public class SetValueDto
{
	public string objCode { get; set; } = "";
	public string propCode { get; set; } = "";
	public string value { get; set; } = "";
}
