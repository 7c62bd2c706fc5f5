using System.Collections.Generic;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Запрос подписания пакета данных в КриптоПро DSS.
	/// </summary>
	public class DssSignPackageRequestDto : DssSignRequestDto {

		public List<string> data { get; set; }

	}
}
