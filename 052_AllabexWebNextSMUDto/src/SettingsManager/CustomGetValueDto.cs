/*
 * Adds a SettingUser to GetValueDto's codes; user starts null.
 */
using Allabex.SMU.DomainModels.Models;

namespace Allabex.WebNext.SMU.Dto.SettingsManager;

public class CustomGetValueDto : GetValueDto
{
	public SettingUser user { set; get; }
}
