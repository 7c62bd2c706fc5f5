/*
 * Data carrier holding one object code string, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto.SettingsManager;

public class GetIdDto
{
	public string objCode { get; set; } = "";
}
