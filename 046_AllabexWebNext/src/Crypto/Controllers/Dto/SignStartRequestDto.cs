using System.Collections.Generic;
using Allabex.WebNext.Crypto.WebSigner;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Запрос начала подписания документов объекта.
	/// </summary>
	public class SignStartRequestDto {

		public string objCode { get; set; }

		public List<string> links { get; set; }

		public SignerSettings settings { get; set; }

	}
}
