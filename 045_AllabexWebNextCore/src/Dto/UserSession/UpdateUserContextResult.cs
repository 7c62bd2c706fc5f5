/*
 * Carries two flags, success and updated, filled once through the constructor and written to JSON
 * under lowercase names.
 */
using Newtonsoft.Json;

namespace Allabex.WebNext.Core.Dto.UserSession
{
	public class UpdateUserContextResult
	{
		public UpdateUserContextResult(bool success, bool updated)
		{
			Success = success;
			Updated = updated;
		}

		[JsonProperty("success")]
		public bool Success;

		[JsonProperty("updated")]
		public bool Updated;
	}
}
