/*
 * Contract for the server side of browser signing, which SignDataProviderCore implements over
 * database documents and their signatures. A caller gets the documents, prepares them for the
 * signer, may hash them, and then saves the signatures.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Crypto.WebSigner
{
	/// <summary>
	/// Провайдер данных для подписания: документы объекта для подписи, их подготовка для
	/// браузерного подписанта, хэши, сохранение подписей и настройки выбора сертификата.
	/// </summary>
	public interface ISignDataProvider
	{
		Task<ListWithOpts<DataForSign>> GetDataForSign(string objCode, List<string> links, SerializableStringDictionary objParamsForGetData, CancellationToken cancellationToken);

		/// <summary>
		/// The returned TuneResultDto names the signer step and the controller action that handle
		/// the prepared items next.
		/// </summary>
		Task<TuneResultDto> PrepareDataForShowAndHashXml(Encoding encoding, List<DataForSign> data, string objCode, CancellationToken cancellationToken);

		Task<TuneResultDto> PrepareDataForShowAndHashPlain(Encoding encoding, ListWithOpts<DataForSign> data, string objCode, CancellationToken cancellationToken);

		/// <summary>
		/// Updates the items in place instead of returning them.
		/// </summary>
		Task DownloadHashAndUpdateData(List<DataForSign> data, string hashAlgOid, CancellationToken cancellationToken);

		Task<HtmlResult> SaveSignaturesToDb(List<DataForSign> data, string objCode, SerializableStringDictionary objParamsForSave, Encoding encoding, CancellationToken cancellationToken = default);

		Task<object> GetOpenData(string objCode, List<string> links, SerializableStringDictionary objectParameters, SerializableStringDictionary objectParametersForGetData, CancellationToken cancellationToken);

		/// <summary>
		/// Keys are absent for settings that are not set.
		/// </summary>
		Task<Dictionary<string, object>> GetCertFilters(CancellationToken cancellationToken);
	}
}
