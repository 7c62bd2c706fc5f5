using Allabex.WebNext.Crypto.WebSigner;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Данные для подписи с опциями и код объекта.
	/// </summary>
	public class SignWithOptsRequestDto {

		public ListWithOpts<DataForSign> data { get; set; }

		public string objCode { get; set; }

	}
}
