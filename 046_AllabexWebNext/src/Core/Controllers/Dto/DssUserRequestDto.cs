/*
 * Mutable holder for user, password and an isAllowRenew flag, with no validation.
 */
namespace Allabex.WebNext.Core.Controllers.Dto {

	public class DssUserRequestDto {

		public string user { get; set; }

		public string password { get; set; }

		public bool isAllowRenew { get; set; }

	}
}
