/*
 * Serves the signing API of the web client. Start and GetDataForSign fetch the records to sign
 * through the sign-data provider, GetDownloadedHash runs their hashes through it, and Sign hands
 * the signatures back to it to be saved; GetSettings and GetSettingsLogin give the signer its
 * certificate limits. The Dss* actions drive the DSS signing service held in a field. Each of them
 * first runs CheckApi, which rejects a request without an authorized session and prepares the
 * service when it reports it is not prepared. Each then copies the request's options into the
 * service's Settings before calling it. All text is turned into bytes and back with
 * SigningDbTextEncoding, which is chosen once per controller instance from the session's data
 * source type.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.Security.Signing;
using Allabex.Services.Common.Proxy;
using Allabex.Utilities;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Controllers.Dto;
using Allabex.WebNext.Core.Controllers.Sign;
using Allabex.WebNext.Core.Controllers.Types;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Crypto.Controllers.Dto;
using Allabex.WebNext.Crypto.WebSigner;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Configuration;
using Attribute = Allabex.WebNext.Core.Controllers.Types.Attribute;

namespace Allabex.WebNext.Core.Controllers.Sign {

	/// <summary>
	/// Класс API-контроллера подписания данных
	/// </summary>
	/// <typeparam name="TDerivedController">The type of the derived controller.</typeparam>
	public abstract class SignController<TDerivedController> : PingPongController<SignController<TDerivedController>> where TDerivedController : SignController<TDerivedController> {

		#region Private fields

		/// <summary>
		/// Адаптер системных настроек
		/// </summary>
		private readonly SettingsAdapter m_settingsAdapter;

		/// <summary>
		/// Провайдер действий в КриптоПро DSS
		/// </summary>
		private readonly CryptoProDssService m_dssCryptoService;

		/// <summary>
		/// Провайдер данных для подписания.
		/// </summary>
		protected readonly ISignDataProvider SignDataProvider;

		/// <summary>
		/// Proxy provider
		/// </summary>
		private readonly ProxyProvider m_proxyProvider;


		#endregion

		#region Protected properties

		/// <summary>
		/// Адаптер подписей
		/// </summary>
		protected SignAdapter SignAdapter { get; }

		/// <summary>
		/// Name of the object
		/// </summary>
		protected string Name;

		#endregion Protected properties
		
		/// <summary>
		/// Constructor. Инициализирует провайдер данных для подписания.
		/// </summary>
		/// <param name="signAdapter">The sign adapter.</param>
		/// <param name="settingsAdapter">The settings adapter.</param>
		/// <param name="loggerFactory"></param>
		/// <param name="userSessionAccessor">User session accessor</param>
		/// <param name="dssCryptoService"></param>
		/// <param name="signDataProvider"></param>
		/// <param name="proxyProvider"></param>
		protected SignController(SignAdapter signAdapter,
			SettingsAdapter settingsAdapter,
			ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor,
			CryptoProDssService dssCryptoService,
			ISignDataProvider signDataProvider,
			ProxyProvider proxyProvider
		)
			: base(loggerFactory, userSessionAccessor) {
			// The dependencies are stored as given, with no null checks, so each action relies on
			// the one it uses having been supplied.
			SignAdapter = signAdapter;
			m_settingsAdapter = settingsAdapter;
			m_dssCryptoService = dssCryptoService;
			SignDataProvider = signDataProvider;
			m_proxyProvider = proxyProvider;
		}
		
		#region Start method 
		
		/// <summary>
		/// Method for Start Sign API
		/// </summary>
		/// <param name="requestDto">Data for Sign Start Request</param>
		/// <param name="cancellationToken">Cancellation Token</param>
		/// <returns>JSON object</returns>
		/// Example request body:
		///	{
		///  "objCode": "gkh_pkr",
		///  "links": [
		///    "00000284A35548EBC2FB9B7B5657C86DB40D496FDE5CDC2D00BB6C7FED14B2F0"
		///  ],
		///  "settings": {
		///    "certFilters": {
		///      "FilterOID": "",
		///      "IssuerFilter": "",
		///      "SecretKeyValidity": 365,
		///      "NumDaysWarnBeforeCertEnd": 30,
		///      "Timestamps": 1
		///    },
		///    "objParamsForGetData": [
		///      {
		///        "field": "LINK",
		///        "operator": "equal",
		///        "value": ""
		///      }
		///    ]
		///  }
		///}
		///
		public async Task<object> Start([FromBody] SignStartRequestDto requestDto, CancellationToken cancellationToken = default(CancellationToken)) {
			// Every action opens with this check: a body that failed model binding or validation
			// is answered with ModelStateError before the provider or the service is called.
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			var objCode = requestDto.objCode;
			
			// Loads the records for the object code and links, filtered by the request's
			// parameters; GetDataForSign makes the same provider call.
			ListWithOpts<DataForSign> data = await SignDataProvider.GetDataForSign(objCode, requestDto.links, requestDto.settings.ObjParamsForGetData, cancellationToken);

			// One record with a non-empty SignedInfo is enough to send the whole batch down the
			// XML path; for example, three records of which only one has SignedInfo all go to the
			// XML preparation, and the plain path runs only when none has it.
			bool isXml = data.Data.Exists(item => !string.IsNullOrEmpty(item.SignedInfo));

			if (isXml) {
				TuneResultDto result = await SignDataProvider.PrepareDataForShowAndHashXml(SigningDbTextEncoding, data.Data, objCode, cancellationToken);
				// Both branches return through TuneResult, which fills in this controller's name
				// when the provider left Controller empty, so the signer sends its next step back
				// here.
				return TuneResult(result);
			}
			
			// Unlike the XML branch, which gets only the record list, the plain branch is given
			// the whole list together with its options.
			TuneResultDto signdoc = await SignDataProvider.PrepareDataForShowAndHashPlain(SigningDbTextEncoding, data, objCode, cancellationToken);
			return TuneResult(signdoc);
		}
		
		#endregion

		#region Encoding

		/// <summary>
		///Поле хранения кодировки подписания
		/// </summary>
		private Encoding m_dbEncoding;

		/// <summary>
		/// Определение кодировки, в которой нужно подписывать данные
		/// </summary>
		public Encoding SigningDbTextEncoding {
			// Chosen on first read and cached for the life of this controller instance: UTF-8 when
			// the session's data source is Oracle, and code page 1251 for every other source type.
			// It reads UserSession.ConnectionSettings, so it needs a session.
			get { return m_dbEncoding ?? (m_dbEncoding = UserSession.ConnectionSettings.DataSourceType == DbClient.DataSourceTypes.Oracle ? Encoding.UTF8 : Encoding.GetEncoding(1251)); }
			private set { m_dbEncoding = value; }
		}

		#endregion

		#region Получение хэша из базы и запись подписи в базу после проверки

		/// <summary>
		/// ХТТП-метод получения хэша из базы
		/// </summary>
		/// <param name="requestDto">пакет данных</param>
		/// <param name="cancellationToken">токен отмены</param>
		public async Task<object> GetDownloadedHash([FromBody] SignAlgRequestDto requestDto, CancellationToken cancellationToken) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}
			
			var dataArr = requestDto.data;
			
			// Получение и присвоение хэша
			await SignDataProvider.DownloadHashAndUpdateData(dataArr, requestDto.hashAlgOid, cancellationToken);

			// The array handed to the provider is the one returned, so the caller receives
			// whatever the provider changed in its items.
			return dataArr;
		}

		/// <summary>
		/// ХТТП-метод подписания - записывает подпись в модель и запускает процедуру проверки, как правило в БД
		/// </summary>
		/// <param name="requestDto">пакет данных</param>
		public async Task<ActionResult<HtmlResult>> Sign([FromBody] SignWSignerSettingsRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}
			
			var data = requestDto.data;
            // The provider saves the signatures with the object code, the save parameters and the
            // signing encoding, and its HtmlResult is passed back as the action's value; no status
            // is set here.
            HtmlResult result = await SignDataProvider.SaveSignaturesToDb(data, requestDto.settings.ObjCode, requestDto.settings.ObjParamsForSave, SigningDbTextEncoding);
            return result;
		}
		#endregion Получение хэша из базы и запись подписи в базу после проверки
		

		#region Получение данных для подписания

		/// <summary>
		/// ХТТП-метод получения данных для подписания
		/// </summary>
		/// <param name="requestDto">пакет данных</param>
		/// <param name="cancellationToken">токен отмены</param>
		public async Task<ActionResult<ListWithOpts<DataForSign>>> GetDataForSign([FromBody] SignWSignerSettingsRequestDto requestDto, CancellationToken cancellationToken) {

			if (!ModelState.IsValid) {
				return ModelStateError();
			}
			
			// Links arrive as one comma-separated string, e.g. "A1,B2" gives ["A1", "B2"]. Nothing
			// is trimmed, so "A1, B2" keeps the leading space on the second link, and an empty
			// string gives one empty link.
			var links = requestDto.settings.Links.Split(',').ToList();
			
			ListWithOpts<DataForSign> data = await SignDataProvider.GetDataForSign(requestDto.settings.ObjCode, links,
				requestDto.settings.ObjParamsForGetData, cancellationToken);

			// Records flagged IsOD are left as they are. For the rest, non-empty text is replaced
			// by its base64 form in the signing encoding, e.g. "abc" becomes "YWJj"; null or empty
			// Data is kept.
			foreach (DataForSign dataForSign in data.Data) {
				if (dataForSign.IsOD) {
					continue;
				}

				if (!string.IsNullOrEmpty(dataForSign.Data)) {
					dataForSign.Data = Convert.ToBase64String(SigningDbTextEncoding.GetBytes(dataForSign.Data));
				}
			}

			return data;
		}

		
		/// <summary>
		/// ХТТП-метод получения данных для подписания открытых подписей
		/// </summary>
		/// <param name="requestDto">пакет данных</param>
		/// <param name="cancellationToken">токен отмены</param>
		public async Task<object> GetOpenData([FromBody] SignDataRequestDto requestDto, CancellationToken cancellationToken) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}
			
			// The request goes to the provider unchanged, with both the object parameters and the
			// parameters for getting data.
			return await SignDataProvider.GetOpenData(requestDto.objCode, requestDto.links, requestDto.objectParameters, requestDto.objectParametersForGetData, cancellationToken);
		}
		#endregion Получение данных для подписания

		#region Settings

		/// <summary>
		/// Позволяет получить настройки ЭП
		/// </summary>
		/// <returns>Настройки ЭП</returns>
		public async Task<SignerSettings> GetSettings(CancellationToken cancellationToken = new CancellationToken()) {
			// Starts from the host's platform settings for key validity and the warning period,
			// which PathConfigInitializerCore bound from the configuration at startup.
			var settings = new SignerSettings {
				SecretKeyValidity = CustomSettings<SystemSettings, PlatformConfigSection>.Config.SecretKeyValidity,
				NumDaysWarnBeforeCertEnd = CustomSettings<SystemSettings, PlatformConfigSection>.Config.NumDaysWarnBeforeCertEnd
			};
			
			// Without a session only these host defaults are returned; the certificate filters
			// below are asked for only when a session exists.
			if (!IsSessionInitiated) {
				return settings;
			}

			// Each key found in the provider's dictionary overrides the default. Values are cast
			// directly, so the two day counts must be boxed ints and the filters strings, or the
			// cast throws InvalidCastException.
			Dictionary<string, object> certFilters = await SignDataProvider.GetCertFilters(cancellationToken);
			
			if (certFilters.TryGetValue("FilterOid", out var filterOid)) {
				settings.FilterOid = (string)filterOid;
			}
			
			if (certFilters.TryGetValue("IssuerFilter", out var issuerFilter)) {
				settings.IssuerFilter = (string)issuerFilter;
			}
			
			if (certFilters.TryGetValue("SecretKeyValidity", out var secretKeyValidity)) {
				settings.SecretKeyValidity = (int)secretKeyValidity;
			}
			
			if (certFilters.TryGetValue("NumDaysWarnBeforeCertEnd", out var numDaysWarnBeforeCertEnd)) {
				settings.NumDaysWarnBeforeCertEnd = (int)numDaysWarnBeforeCertEnd;
			}
			
			return settings;
		}

		/// <summary>
		/// Позволяет получить настройки ЭП на странице логина
		/// </summary>
		/// <returns>Настройки ЭП</returns>
		[AllowAnonymous]
		public SignerSettings GetSettingsLogin() {
			// Open to anonymous callers for the sign-in page, so it uses only the host's defaults
			// and never reads the session or the provider.
			var settings = new SignerSettings {
				SecretKeyValidity = CustomSettings<SystemSettings, PlatformConfigSection>.Config.SecretKeyValidity,
				NumDaysWarnBeforeCertEnd = CustomSettings<SystemSettings, PlatformConfigSection>.Config.NumDaysWarnBeforeCertEnd
			};
			return settings;
		}
		#endregion

		#region Старый API методы

		/// <summary>
		/// Проверяет актуальность состояния сервиса
		/// </summary>
		private void CheckApi() {
			// A missing session and one that is not authorized give the same
			// AuthorizationException, because the null-conditional value compared with true is
			// false for null.
			if (UserSession?.IsAuthorized != true) {
				throw new AuthorizationException("Не авторизован");
			}

			// Preparation takes the proxy, the signing encoding, the CHAR_VALUE of five named user
			// settings and the host's web service timeout. Each setting is read by waiting on its
			// task with Result, one after another.
			if (!m_dssCryptoService.IsPrepared()) {
				m_dssCryptoService.Prepare(m_proxyProvider.DefineProxy(),
					SigningDbTextEncoding,
					UsersSettings.GetValueAsync<string>(UserSession, m_settingsAdapter, DomainProxy, "NASTR_DSS_AUTH_URL", "CHAR_VALUE").Result,
					UsersSettings.GetValueAsync<string>(UserSession, m_settingsAdapter, DomainProxy, "NASTR_DSS_SIGN_URL", "CHAR_VALUE").Result,
					UsersSettings.GetValueAsync<string>(UserSession, m_settingsAdapter, DomainProxy, "NASTR_DSS_CLIENT_ID", "CHAR_VALUE").Result,
					UsersSettings.GetValueAsync<string>(UserSession, m_settingsAdapter, DomainProxy, "NASTR_DSS_CLIENT_SECRET", "CHAR_VALUE").Result,
					UsersSettings.GetValueAsync<string>(UserSession, m_settingsAdapter, DomainProxy, "NASTR_DSS_SIGN_RESOURCE", "CHAR_VALUE").Result,
					CustomSettings<SystemSettings, PlatformConfigSection>.Config.WebserviceTimeout
				);
			}
		}

		/// <summary>
		/// API метод. Обновляет токен доступа КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		public ActionResult<bool> DssAuth([FromBody] DssUserRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// The DSS user's credentials are passed with the session name as the tag, isAllowRenew
			// is forwarded as given, and the service's boolean answer becomes the action's value.
			return m_dssCryptoService.Auth(requestDto.user, requestDto.password, UserSession.Name, requestDto.isAllowRenew);
		}

		/// <summary>
		/// API метод. Очищает токен доступа КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		public ActionResult DssClearAuth([FromBody] DssUserRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// This Auth overload is given the user and the session name but no password; the
			// action then answers 200 with no body.
			m_dssCryptoService.Auth(requestDto.user, UserSession.Name);

			return Ok();
		}

		/// <summary>
		/// API метод. Подписание документов в КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		/// <exception cref="ConfigurationException">Отсутсвуют настройки.</exception>
		/// <exception cref="FatalSignError">Критическая ошибка подписания.</exception>
		public object DssSign([FromBody] DssSignStringRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// Extra signed attributes become a dictionary whose key is the attribute's Type parts
			// joined with dots (parts 1, 2, 3 give "1.2.3") and whose value is the value's text in
			// base64 in the signing encoding. A duplicate key makes Add throw ArgumentException.
			// With no attributes the dictionary stays null.
			Dictionary<string, string> signedAttributes = null;

			SignerInfoConfigType signParams = requestDto.signParams;

			if (signParams.ExtraSignedAttributes is { Length: > 0 }) {
				signedAttributes = new Dictionary<string, string>();
				foreach (Attribute attribute in signParams.ExtraSignedAttributes) {
					signedAttributes.Add(string.Join(".", attribute.Type), StringHelper.ConvertToBase64String(attribute.Value.ToString(), SigningDbTextEncoding));
				}
			}

			// A missing signing time is set to the current UTC time, to the second, with no zone
			// designator.
			if (string.IsNullOrEmpty(signParams.SigningTime)) {
				signParams.SigningTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
			}

			// The options are written into the service's Settings, which outlive this call, so any
			// value an action does not set keeps what an earlier call left. A CertInclude above 1
			// includes the signer's certificate, while 0 or 1 excludes all of them; Cades is the
			// opposite of isSimple.
			m_dssCryptoService.Settings.CryptoArguments.User = requestDto.user;
			m_dssCryptoService.Settings.CryptoArguments.Tag = UserSession.Name;
			m_dssCryptoService.Settings.CertId = requestDto.certSerial;
			m_dssCryptoService.Settings.CryptoArguments.CertInclude = signParams.CertInclude > 1 ? CryptoArgs.TypeCertsInclude.t_include_sign : CryptoArgs.TypeCertsInclude.t_exclude_all;
			m_dssCryptoService.Settings.CryptoArguments.WhatSign = requestDto.isHash ? CryptoArgs.TypeSign.t_hash : CryptoArgs.TypeSign.t_data;
			m_dssCryptoService.Settings.CryptoArguments.Enhanced = signParams.Enhanced;
			m_dssCryptoService.Settings.TspUrl = signParams.TspUrl;
			m_dssCryptoService.Settings.CryptoArguments.Cades = !requestDto.isSimple;
			m_dssCryptoService.Settings.CryptoArguments.SignedAttributes = signedAttributes;

			// Data not already in base64 is encoded, turned to base64 and encoded again, so the
			// service always gets base64 text as bytes; e.g. "abc" is sent as the bytes of "YWJj".
			byte[] result = m_dssCryptoService.SignData(requestDto.b64 ? SigningDbTextEncoding.GetBytes(requestDto.data) : SigningDbTextEncoding.GetBytes(Convert.ToBase64String(SigningDbTextEncoding.GetBytes(requestDto.data))));

			// A null result while Settings.Data is set is answered with that Data instead of a
			// signature; otherwise the result bytes are decoded as text in the signing encoding.
			if (m_dssCryptoService.Settings.Data != null && result == null) {
				return m_dssCryptoService.Settings.Data;
			}

			return SigningDbTextEncoding.GetString(result);
		}

		/// <summary>
		/// API метод. Подписание документов в КриптоПро DSS методом CreateRawPackage
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		/// <exception cref="ConfigurationException">Отсутсвуют настройки.</exception>
		/// <exception cref="FatalSignError">Критическая ошибка подписания.</exception>
		public object DssSignPackage([FromBody] DssSignPackageRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// Prepares attributes, signing time and Settings exactly as DssSign does, but signs a
			// list of inputs in one package.
			Dictionary<string, string> signedAttributes = null;

			SignerInfoConfigType signParams = requestDto.signParams;

			if (signParams.ExtraSignedAttributes is { Length: > 0 }) {
				signedAttributes = new Dictionary<string, string>();
				foreach (Attribute attribute in signParams.ExtraSignedAttributes) {
					signedAttributes.Add(string.Join(".", attribute.Type), StringHelper.ConvertToBase64String(attribute.Value.ToString(), SigningDbTextEncoding));
				}
			}

			if (string.IsNullOrEmpty(signParams.SigningTime)) {
				signParams.SigningTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
			}

			m_dssCryptoService.Settings.CryptoArguments.User = requestDto.user;
			m_dssCryptoService.Settings.CryptoArguments.Tag = UserSession.Name;
			m_dssCryptoService.Settings.CertId = requestDto.certSerial;
			m_dssCryptoService.Settings.CryptoArguments.CertInclude = signParams.CertInclude > 1 ? CryptoArgs.TypeCertsInclude.t_include_sign : CryptoArgs.TypeCertsInclude.t_exclude_all;
			m_dssCryptoService.Settings.CryptoArguments.WhatSign = requestDto.isHash ? CryptoArgs.TypeSign.t_hash : CryptoArgs.TypeSign.t_data;
			m_dssCryptoService.Settings.CryptoArguments.Enhanced = signParams.Enhanced;
			m_dssCryptoService.Settings.TspUrl = signParams.TspUrl;
			m_dssCryptoService.Settings.CryptoArguments.Cades = !requestDto.isSimple;
			m_dssCryptoService.Settings.CryptoArguments.SignedAttributes = signedAttributes;

			List<string> input = requestDto.data;

			// Plain strings are replaced in place in the request's own list by their base64 form,
			// e.g. ["abc"] becomes ["YWJj"]; when b64 is set the list goes as sent.
			if (!requestDto.b64) {
				for (int i = 0; i < input.Count; i++) {
					input[i] = Convert.ToBase64String(SigningDbTextEncoding.GetBytes(input[i]));
				}
			}

			object result = m_dssCryptoService.SignDataPackage(input);

			// As in DssSign, a null result while Settings.Data is set returns that Data; otherwise
			// the service's result object is returned unchanged.
			if (m_dssCryptoService.Settings.Data != null && result == null) {
				return m_dssCryptoService.Settings.Data;
			}

			return result;
		}

		/// <summary>
		/// API метод. Усовершенствует подпись документов в КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		public ActionResult<string> DssEnhance([FromBody] DssEnhanceRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// Only the user, tag, timestamp URL and extra attributes are set here. No signing time
			// is filled in, and the certificate, packaging and what-to-sign options keep the
			// values an earlier call left in Settings.
			SignerInfoConfigType signParams = requestDto.signParams;

			Dictionary<string, string> signedAttributes = null;

			if (signParams.ExtraSignedAttributes is { Length: > 0 }) {
				signedAttributes = new Dictionary<string, string>();
				foreach (Attribute attribute in signParams.ExtraSignedAttributes) {
					signedAttributes.Add(string.Join(".", attribute.Type), StringHelper.ConvertToBase64String(attribute.Value.ToString(), SigningDbTextEncoding));
				}
			}

			m_dssCryptoService.Settings.CryptoArguments.User = requestDto.user;
			m_dssCryptoService.Settings.CryptoArguments.Tag = UserSession.Name;
			m_dssCryptoService.Settings.TspUrl = signParams.TspUrl;
			m_dssCryptoService.Settings.CryptoArguments.SignedAttributes = signedAttributes;

			return m_dssCryptoService.Enhance(requestDto.signature);
		}

		/// <summary>
		/// API метод. Хэширование строки в КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		public ActionResult<string> DssHash([FromBody] DssSignStringRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			m_dssCryptoService.Settings.CryptoArguments.User = requestDto.user;
			m_dssCryptoService.Settings.CryptoArguments.Tag = UserSession.Name;
			// The hash algorithm comes from algOid. The data is passed as base64 text bytes, as in
			// DssSign, and the hash bytes the service returns are decoded as text in the signing
			// encoding.
			m_dssCryptoService.Settings.CryptoArguments.HashAlgOid = requestDto.algOid;
			return SigningDbTextEncoding.GetString(m_dssCryptoService.ComputeHash(requestDto.b64 ? SigningDbTextEncoding.GetBytes(requestDto.data) : SigningDbTextEncoding.GetBytes(Convert.ToBase64String(SigningDbTextEncoding.GetBytes(requestDto.data)))));
		}

		/// <summary>
		/// API метод. Выполнение операции в КриптоПро DSS.
		/// </summary>
		/// <param name="requestDto">Запрос.</param>
		/// <exception cref="AuthorizationException">Пользователь не авторизован.</exception>
		/// <exception cref="Exception">Ошибка выполнения.</exception>
		public object DssOperation([FromBody] DssOperationRequestDto requestDto) {
			if (!ModelState.IsValid) {
				return ModelStateError();
			}

			CheckApi();

			// Only the user and tag are set before the service runs the operation named by type
			// with the transaction token, reference id and code; its answer is returned as it is.
			m_dssCryptoService.Settings.CryptoArguments.User = requestDto.user;
			m_dssCryptoService.Settings.CryptoArguments.Tag = UserSession.Name;
			return m_dssCryptoService.Operation(requestDto.type, requestDto.transactionToken, requestDto.refId, requestDto.code, requestDto.isPackage, requestDto.isSimple);
		}
		#endregion 
	}
}
