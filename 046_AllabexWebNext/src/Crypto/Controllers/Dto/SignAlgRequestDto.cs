using System.Collections.Generic;
using Allabex.WebNext.Crypto.WebSigner;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Данные для подписи и OID алгоритма хэширования сертификата.
	/// </summary>
	public class SignAlgRequestDto {

		public List<DataForSign> data { get; set; }

		public string hashAlgOid { get; set; }

	}
}
