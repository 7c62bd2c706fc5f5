/*
 * Adds a SettingUser to SetValueDto's fields; user starts null.
 */
using Allabex.SMU.DomainModels.Models;

namespace Allabex.WebNext.SMU.Dto.SettingsManager;

public class CustomSetValueDto : SetValueDto
{
	public SettingUser user { get; set; }
}
