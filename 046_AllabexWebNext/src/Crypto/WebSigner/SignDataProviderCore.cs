using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;

namespace Allabex.WebNext.Crypto.WebSigner
{
	/// <summary>
	/// Провайдер данных для подписания по документам объектов из базы (dbo.sign_documents) и
	/// подписям на них (dbo.sign_signatures). Документ с путем к файлу (IsOD) подписывается по хэшу
	/// файла, XML-документ - по блоку SignedInfo со ссылкой на документ, остальные - по своему тексту.
	/// </summary>
	public class SignDataProviderCore : ISignDataProvider
	{
		private readonly SignAdapter m_signAdapter;
		private readonly SettingsAdapter m_settingsAdapter;

		public SignDataProviderCore(SignAdapter signAdapter, SettingsAdapter settingsAdapter)
		{
			m_signAdapter = signAdapter;
			m_settingsAdapter = settingsAdapter;
		}

		/// <summary>
		/// Документы объекта с текстом для подписи (Data), текстом для показа (ViewData) и ссылкой
		/// для SignedInfo у XML-документов, в порядке ссылок. Параметры объекта для выборки таблице
		/// документов не нужны.
		/// </summary>
		public async Task<ListWithOpts<DataForSign>> GetDataForSign(string objCode, List<string> links, SerializableStringDictionary objParamsForGetData, CancellationToken cancellationToken)
		{
			var documents = await m_signAdapter.GetDocumentsAsync(objCode, links, cancellationToken);
			var result = new ListWithOpts<DataForSign>();
			foreach (DataRow row in documents.Rows)
			{
				var link = row["link"].ToString();
				var filePath = row["file_path"] as string;
				result.Data.Add(new DataForSign
				{
					Id = Guid.NewGuid(),
					Link = link,
					TypeDoc = objCode,
					IsOD = !string.IsNullOrEmpty(filePath),
					Data = string.IsNullOrEmpty(filePath) ? row["data"] as string : filePath,
					ViewData = row["view_data"] as string ?? row["data"] as string,
					SignedInfo = row["is_xml"] is true ? Reference(objCode, link) : null
				});
			}
			return result;
		}

		/// <summary>
		/// Подписант хэширует документ (Data в Base64), затем сервер строит SignedInfo с этим хэшем
		/// (SignXmlDoc/PutHashToSignedInfo: Sign и SignUfebs такого действия не имеют).
		/// </summary>
		public async Task<TuneResultDto> PrepareDataForShowAndHashXml(Encoding encoding, List<DataForSign> data, string objCode, CancellationToken cancellationToken)
		{
			await FillFromDocumentsAsync(encoding, data, objCode, cancellationToken);
			foreach (var item in data.Where(item => item.Error == null && string.IsNullOrEmpty(item.SignedInfo)))
				item.SignedInfo = Reference(objCode, item.Link);
			return new TuneResultDto { Data = data, Module = "SignHash", Method = "PutHashToSignedInfo", Controller = "SignXmlDoc" };
		}

		/// <summary>
		/// Подписант подписывает данные (Data в Base64) и передает подписи на сохранение
		/// (SignPlainDocWithImages/SaveSignaturesToDb); файлы (IsOD) остаются ссылками до получения их хэшей.
		/// </summary>
		public async Task<TuneResultDto> PrepareDataForShowAndHashPlain(Encoding encoding, ListWithOpts<DataForSign> data, string objCode, CancellationToken cancellationToken)
		{
			await FillFromDocumentsAsync(encoding, data.Data, objCode, cancellationToken);
			return new TuneResultDto { Data = data, Module = "SignSimple", Method = "SaveSignaturesToDb", Controller = "SignPlainDocWithImages" };
		}

		/// <summary>
		/// Хэш данных каждого элемента (Data в Base64) по алгоритму сертификата.
		/// </summary>
		public Task DownloadHashAndUpdateData(List<DataForSign> data, string hashAlgOid, CancellationToken cancellationToken)
		{
			foreach (var item in data.Where(item => !item.IsOD && !string.IsNullOrEmpty(item.Data)))
			{
				item.Hash = Convert.ToBase64String(ComputeHash(hashAlgOid, Convert.FromBase64String(item.Data)));
				item.Hashalgoid = hashAlgOid;
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Сохраняет подписи элементов; протокол перечисляет сохраненные и пропущенные документы,
		/// Result - число пропущенных.
		/// </summary>
		public async Task<HtmlResult> SaveSignaturesToDb(List<DataForSign> data, string objCode, SerializableStringDictionary objParamsForSave, Encoding encoding, CancellationToken cancellationToken = default)
		{
			var protocol = new StringBuilder();
			var skipped = 0;
			foreach (var item in data)
			{
				if (item.Error != null || string.IsNullOrEmpty(item.Signature))
				{
					skipped++;
					protocol.Append("<li>").Append(WebUtility.HtmlEncode(item.Link)).Append(": не подписан");
					if (item.Error != null)
						protocol.Append(" (").Append(WebUtility.HtmlEncode(item.Error)).Append(')');
					protocol.Append("</li>");
					continue;
				}
				await m_signAdapter.SaveSignatureAsync(objCode, item.Link, item.Signature, item.SignedInfoType,
					item.Certificate?.Serial ?? item.Serial, item.Hashalgoid ?? item.Certificate?.Hashalgoid, cancellationToken);
				protocol.Append("<li>").Append(WebUtility.HtmlEncode(item.Link)).Append(": подпись сохранена</li>");
			}
			return new HtmlResult($"<p>Подписано документов: {data.Count - skipped} из {data.Count}</p><ul>{protocol}</ul>")
			{
				Result = skipped
			};
		}

		/// <summary>
		/// Подписи, уже поставленные на документы объекта, с текстом документа.
		/// </summary>
		public async Task<object> GetOpenData(string objCode, List<string> links, SerializableStringDictionary objectParameters, SerializableStringDictionary objectParametersForGetData, CancellationToken cancellationToken)
		{
			var documents = (await m_signAdapter.GetDocumentsAsync(objCode, links, cancellationToken)).Rows.Cast<DataRow>()
				.ToDictionary(row => row["link"].ToString(), row => row["data"] as string);
			var signatures = await m_signAdapter.GetSignaturesAsync(objCode, links, cancellationToken);
			var result = new ListWithOpts<DataForSign>();
			foreach (DataRow row in signatures.Rows)
			{
				var link = row["link"].ToString();
				result.Data.Add(new DataForSign
				{
					Id = Guid.NewGuid(),
					Link = link,
					TypeDoc = objCode,
					Data = documents.TryGetValue(link, out var text) ? text : null,
					Signature = row["signature"] as string,
					SignedInfoType = Convert.ToInt32(row["signed_info_type"], CultureInfo.InvariantCulture),
					Serial = row["cert_serial"] as string,
					Hashalgoid = row["hash_alg_oid"] as string
				});
			}
			return result;
		}

		/// <summary>
		/// Заданные в настройках фильтры сертификатов: FilterOid, IssuerFilter (строки),
		/// SecretKeyValidity, NumDaysWarnBeforeCertEnd (числа); незаданные не возвращаются.
		/// </summary>
		public async Task<Dictionary<string, object>> GetCertFilters(CancellationToken cancellationToken)
		{
			var result = new Dictionary<string, object>();
			var filterOid = await m_settingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EDS_FILTER_OID", "CHAR_VALUE", -1, cancellationToken);
			if (!string.IsNullOrEmpty(filterOid))
				result["FilterOid"] = filterOid;
			var issuerFilter = await m_settingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EDS_ISSUER_FILTER", "CHAR_VALUE", -1, cancellationToken);
			if (!string.IsNullOrEmpty(issuerFilter))
				result["IssuerFilter"] = issuerFilter;
			var secretKeyValidity = await m_settingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EDS_SECRET_KEY_VALIDITY", "INT_VALUE", -1, cancellationToken);
			if (int.TryParse(secretKeyValidity, NumberStyles.Integer, CultureInfo.InvariantCulture, out var days))
				result["SecretKeyValidity"] = days;
			var daysWarn = await m_settingsAdapter.GetValueAsync((DbConnection)null, "NASTR_EDS_DAYS_WARN_CERT_END", "INT_VALUE", -1, cancellationToken);
			if (int.TryParse(daysWarn, NumberStyles.Integer, CultureInfo.InvariantCulture, out var warn))
				result["NumDaysWarnBeforeCertEnd"] = warn;
			return result;
		}

		/// <summary>
		/// Берет текст документов из базы: Data - байты текста в кодировке подписи в Base64,
		/// ViewData - текст для показа; у отсутствующих документов - ошибка.
		/// </summary>
		private async Task FillFromDocumentsAsync(Encoding encoding, List<DataForSign> data, string objCode, CancellationToken cancellationToken)
		{
			var documents = (await m_signAdapter.GetDocumentsAsync(objCode, data.Select(item => item.Link).Distinct(), cancellationToken)).Rows.Cast<DataRow>()
				.ToDictionary(row => row["link"].ToString());
			foreach (var item in data)
			{
				if (item.Link == null || !documents.TryGetValue(item.Link, out var row))
				{
					item.Error = "Нет данных для подписи";
					continue;
				}
				var filePath = row["file_path"] as string;
				item.IsOD = !string.IsNullOrEmpty(filePath);
				if (item.IsOD)
				{
					item.Data = filePath;
					continue;
				}
				var text = row["data"] as string ?? "";
				item.Data = Convert.ToBase64String(encoding.GetBytes(text));
				item.ViewData = row["view_data"] as string ?? text;
			}
		}

		/// <summary>
		/// Ссылка на документ в SignedInfo.
		/// </summary>
		private static string Reference(string objCode, string link) => $"#{objCode}-{link}";

		internal static byte[] ComputeHash(string hashAlgOid, byte[] data)
		{
			switch (hashAlgOid)
			{
				case "1.3.14.3.2.26":
					return SHA1.HashData(data);
				case "2.16.840.1.101.3.4.2.1":
					return SHA256.HashData(data);
				case "2.16.840.1.101.3.4.2.2":
					return SHA384.HashData(data);
				case "2.16.840.1.101.3.4.2.3":
					return SHA512.HashData(data);
				default:
					throw new SoftException($"Алгоритм хэширования {hashAlgOid} на сервере не поддерживается.");
			}
		}
	}
}
