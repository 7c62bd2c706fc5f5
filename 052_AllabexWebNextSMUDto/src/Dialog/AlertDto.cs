/*
 * Alert sent to the client: message text with an optional description and icon.
 */
using Allabex.Core.Utils;

namespace Allabex.WebNext.SMU.Dto.Dialog
{
	public class AlertDto
	{
		public string message { get; set; } = "";
		public string? description { get; set; }
		public ChooseIcons? icon { get; set; }
	}
}
