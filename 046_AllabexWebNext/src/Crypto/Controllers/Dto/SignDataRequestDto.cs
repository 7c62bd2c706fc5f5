/*
 * Request for the documents of an object: its code, the document links, and two parameter
 * dictionaries, matching the arguments of ISignDataProvider.GetOpenData.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.WebNext.Crypto.Controllers.Dto {

	/// <summary>
	/// Запрос данных документов объекта.
	/// </summary>
	public class SignDataRequestDto {

		public string objCode { get; set; }

		public List<string> links { get; set; }

		public SerializableStringDictionary objectParameters { get; set; }

		public SerializableStringDictionary objectParametersForGetData { get; set; }

	}
}
