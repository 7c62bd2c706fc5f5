/*
 * Mutable holder of five strings and two flags; unset strings stay null and flags false.
 */
namespace Allabex.WebNext.Core.Controllers.Dto {

	public class DssOperationRequestDto {

		public string user { get; set; }

		public string type { get; set; }

		public string transactionToken { get; set; }

		public string refId { get; set; }

		public string code { get; set; }

		public bool isPackage { get; set; }

		public bool isSimple { get; set; }

	}
}
