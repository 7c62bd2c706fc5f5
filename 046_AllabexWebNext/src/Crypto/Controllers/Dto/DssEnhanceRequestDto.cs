using Allabex.WebNext.Core.Controllers.Types;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Запрос усовершенствования подписи в КриптоПро DSS.
	/// </summary>
	public class DssEnhanceRequestDto {

		public string user { get; set; }

		public SignerInfoConfigType signParams { get; set; }

		/// <summary>
		/// Подпись (Base64).
		/// </summary>
		public string signature { get; set; }

	}
}
