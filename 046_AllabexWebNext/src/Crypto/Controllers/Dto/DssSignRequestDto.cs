using Allabex.WebNext.Core.Controllers.Types;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Запрос подписания в КриптоПро DSS: пользователь DSS, сертификат и параметры подписи.
	/// </summary>
	public class DssSignRequestDto {

		public string user { get; set; }

		public string certSerial { get; set; }

		public SignerInfoConfigType signParams { get; set; }

		/// <summary>
		/// Подписывается хэш данных, а не сами данные.
		/// </summary>
		public bool isHash { get; set; }

		/// <summary>
		/// Простая подпись (значение подписи), а не CAdES.
		/// </summary>
		public bool isSimple { get; set; }

		/// <summary>
		/// Данные уже в Base64.
		/// </summary>
		public bool b64 { get; set; }

	}
}
