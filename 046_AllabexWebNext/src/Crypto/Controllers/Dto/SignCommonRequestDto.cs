using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.WebNext.Crypto.WebSigner;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Данные для подписи, код объекта и параметры сохранения подписей.
	/// </summary>
	public class SignCommonRequestDto {

		public List<DataForSign> data { get; set; }

		public string objCode { get; set; }

		public SerializableStringDictionary objParamsForSave { get; set; }

	}
}
