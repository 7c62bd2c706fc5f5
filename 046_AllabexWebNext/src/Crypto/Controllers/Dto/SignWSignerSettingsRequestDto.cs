using System.Collections.Generic;
using Allabex.WebNext.Crypto.WebSigner;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Данные для подписи с настройками веб-сервиса подписи.
	/// </summary>
	public class SignWSignerSettingsRequestDto {

		public List<DataForSign> data { get; set; }

		public SignerSettings settings { get; set; }

	}
}
