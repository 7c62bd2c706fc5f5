using System;
using System.Net;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Net.WebSockets;
using System.IO;
using System.Net.NetworkInformation;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Adapters;

using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.WebNext.GZ;
using Allabex.WebNext.GZ.Models.Adapters;
using Allabex.Webservice.Client;
using Allabex.WebNext.GZ.Dto.Request;
using Allabex.Core.Exceptions;
using Allabex.WebNext.GZ.Models;

using Newtonsoft.Json;
using WebSocketState = System.Net.WebSockets.WebSocketState;

namespace Allabex.WebNext.GZ.Controllers
{
	// ReSharper disable once InconsistentNaming
	public class GzController : BaseController
	{
		#region Конструктор

		/// <summary>
		/// Контроллер
		/// </summary>
		/// <param name="deps">Зависимости контроллера</param>
		/// <param name="userSessionStorage">Хранилище пользовательских сессий</param>
		/// <param name="gzXmlDocumentDataAdapter">Адаптер данных </param>
		/// <param name="wtHelpTopicStorageAdapter">Адаптер данных для справки</param>
		/// <param name="rthAuthClientProvider">Фабрика провайдера авторизаций для ЦОИ</param>
		/// <param name="proxyOptions">Настройка прокси сервера</param>
		public GzController(BaseControllerDeps deps,
			IUserSessionStorage userSessionStorage, GzXmlDocumentDataAdapter gzXmlDocumentDataAdapter,
			WtHelpTopicStorageAdapter wtHelpTopicStorageAdapter, RthAuthClientProvider rthAuthClientProvider,
			IOptions<ProxyConfig> proxyOptions)
			: base(deps)
		{
			UserSessionStorage = userSessionStorage;
			GzXmlDocumentDataAdapter = gzXmlDocumentDataAdapter;
			WebTopicStorageAdapter = wtHelpTopicStorageAdapter;
			m_rthAuthClientProvider = rthAuthClientProvider;
			m_proxyConfig = proxyOptions.Value;
		}

		#endregion

		#region Приватные методы и свойства

		/// <summary>
		/// Хранилище пользовательских параметров
		/// </summary>
		private IUserSessionStorage UserSessionStorage { get; }

		/// <summary>
		/// Адаптер данных
		/// </summary>
		private GzXmlDocumentDataAdapter GzXmlDocumentDataAdapter { get; }

		/// <summary>
		/// Адаптер данных для справки
		/// </summary>
		private WtHelpTopicStorageAdapter WebTopicStorageAdapter { get; }

		/// <summary>
		/// Провайдер для работы с Authorization Flow ЦОИ
		/// </summary>
		private RthAuthClientProvider m_rthAuthClientProvider;

		private readonly ProxyConfig m_proxyConfig;

		#endregion

		#region Обработка работы хранимых процедур ActionMethods

		/// <summary>
		/// Возвращает асинхронно содержимое по топику
		/// </summary>
		public async Task<string> GetHelpTopicContent(string objCode, CancellationToken cancellationToken)
		{
			var helpHtml = await WebTopicStorageAdapter.GetHelpTopicContent(objCode, cancellationToken);
			helpHtml = WebUtility.HtmlDecode(helpHtml);
			return helpHtml;
		}

		/// <summary>
		/// Возвращает ссылку на справку
		/// </summary>
		[HttpGet]
		public async Task<string> GetHelpTopic([FromServices] SettingsAdapter settingsAdapter,
			CancellationToken cancellationToken)
		{
			try
			{
				var path = await settingsAdapter.GetValueAsync("NASTR_WT_HELPGZ_MAIN_HREF", "CHAR_VALUE", cancellationToken);
				return path;
			}
			catch (Exception ex)
			{
				Logger.LogError($"Произошла ошибка при получении ссылки на справку {ex}");
				throw new SoftException("Произошла ошибка при получении ссылки на справку", ex);
			}
		}

		/// <summary>
		/// Возвращает ссылку для багтрекинга
		/// </summary>
		[HttpGet]
		public async Task<string> GetBugTracking([FromServices] SettingsAdapter settingsAdapter,
			CancellationToken cancellationToken)
		{
			try
			{
				var path = await settingsAdapter.GetValueAsync("NASTR_WT_BUGTRACK_MAIN_HREF", "CHAR_VALUE", cancellationToken);
				return path;
			}
			catch (Exception ex)
			{
				Logger.LogError($"Произошла ошибка при получении ссылки на багтрекинг {ex}");
				throw new SoftException("Произошла ошибка при получении ссылки на багтрекинг", ex);
			}
		}

		/// <summary>
		/// Добавляет в карточке "обсуждение" сообщения
		/// </summary>
		public async Task<DataTable> SetDiscussionMessage(string code, int link, string message,
			CancellationToken cancellationToken)
		{
			var dataSet = await GzXmlDocumentDataAdapter.SetDiscussionMessageAsync(code, message, link, cancellationToken: cancellationToken);
			return dataSet.Tables[0];
		}

		/// <summary>
		/// Получает ссылку на документ
		/// </summary>
		public async Task<string> GetHrefDocument(int link, string buttonCode, string docCode,
			CancellationToken cancellationToken)
		{
			var filePath = await GzXmlDocumentDataAdapter.GetHrefDocumentAsync(docCode, buttonCode, link, cancellationToken: cancellationToken);
			return filePath;
		}

		/// <summary>
		/// Сохраняет документы на ftp
		/// </summary>
		public async Task<ActionResult> SaveDocumentsToFtp(int link, string code, CancellationToken cancellationToken)
		{
			await GzXmlDocumentDataAdapter.AddSaveToFtpTaskAsync(code, link, cancellationToken: cancellationToken).ConfigureAwait(false);

			return Ok();
		}

		/// <summary>
		/// Получает список причин отказа от дома
		/// </summary>
		/// <returns>Список причин отказа от дома</returns>
		public async Task<DataSet> GetRejectReasonList(CancellationToken cancellationToken)
		{
			var dtNodes = await GzXmlDocumentDataAdapter.GetRejectReasonListAsync(cancellationToken);
			return dtNodes != null && (dtNodes.Tables.Count > 0 && dtNodes.Tables[0].Rows.Count > 0) ? dtNodes : new DataSet();
		}

		/// <summary>
		/// Выполняет запрос на аутентификацию в ЦОИ
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		/// <param name="ci">Переменная окружения - имя приложения</param>
		/// <param name="cancellationToken"></param>
		/// <param name="rtsAuthAdapter"></param>
		/// <param name="rid">На этапе авторизации id клиента Authorization Flow генерируется на сервере и передается в url, на этапе звпроса access token - приходит в параметрах вместе с code и state и являются доказательтвом легитимности запроса </param>
		/// <param name="state">На этапе запроса кода state равно нулю, на этапе запроса токена клиент возвращает его обратно и сервер проверяет</param>
		/// <param name="code">На этапе запроса кода code равно нулю, на этапе запроса токена клиент возвращает его обратно и сервер проверяет</param>
		/// <returns></returns>
		[HttpGet]
		[AllowAnonymous]
		public async Task<IActionResult> RtsAuth([FromServices] RtsAuthAdapter rtsAuthAdapter,
			CancellationToken cancellationToken, string userName = null, string ci = null, Guid? rid = null, string code = null,
			string state = null)
		{
			string redirectUri = string.Empty;
			string codeUrl = string.Empty;

			try
			{
				// Переопределить текущего пользователя по ci
				if (!string.IsNullOrEmpty(ci))
				{
					UserSession = await UserSession.GetCurrentUserAsync(ci, Logger, UserSessionStorage, false, default);
				}

				var settings = await m_rthAuthClientProvider.GetSettingsAsync(UserSession, rtsAuthAdapter, cancellationToken);

				// Если пустое, то передается путь до нашего контроллера
				redirectUri = string.IsNullOrEmpty(settings.RedirectUrl)
					? UserSession.RealServerAddress + "GZ/RtsAuth"
					: settings.RedirectUrl.Trim();

				redirectUri += "?ci=" + ci;

				RtsAuthClient rtsAuthClient; 

				// На основании параметра code конфигурируем выполняемый шаг Authorization Flow
				if (code == null)
				{
					// No code - step 1
					rtsAuthClient = await m_rthAuthClientProvider.CreateAsync(settings, rtsAuthAdapter, UserSession, cancellationToken);

					codeUrl = rtsAuthClient.GetAuthUrl(redirectUri);

					using var client = new WebClient();
					if (m_proxyConfig.UseProxy)
					{
						var proxy = (!m_proxyConfig.UseDefaultProxy) ? new WebProxy(m_proxyConfig.ProxyServer) : WebRequest.GetSystemWebProxy();
						proxy.Credentials = string.IsNullOrWhiteSpace(m_proxyConfig.ProxyLogin) ? CredentialCache.DefaultNetworkCredentials : new NetworkCredential(m_proxyConfig.ProxyLogin, m_proxyConfig.ProxyPassword);
						client.Proxy = proxy;
					}
					else
					{
						client.Proxy = new WebProxy { Credentials = CredentialCache.DefaultNetworkCredentials };
					}

					client.DownloadString(codeUrl);

					return Redirect(codeUrl);
				}
				
				if (rid==null)
					throw new Exception("Не указан параметр RID");

				
				rtsAuthClient = await m_rthAuthClientProvider.GetAsync(settings, rtsAuthAdapter, UserSession, rid.Value, cancellationToken);
				
				if (!string.Equals(state, rtsAuthClient.StateInfo.State.ToString(), StringComparison.OrdinalIgnoreCase))
					throw new Exception("Несоответсвует параметр State");

				await rtsAuthClient.AuthorizeAsync(code, redirectUri, rtsAuthAdapter, cancellationToken);

				return Redirect(UserSession.RealServerAddress + "?pg=rtsauth&st=1&rid=" + rid.Value);
			}
			catch (System.Exception ex)
			{
				var webEx = ex as WebException;

				if (webEx == null)
				{
					return Json(new {success = false, message = ex.Message, redirectUri, codeUrl});
				}

				try
				{
					var str = webEx.Response?.GetResponseStream();

					if (str == null)
					{
						throw new InvalidOperationException();
					}

					using (var sr = new StreamReader(str))
					{
						var msg = await sr.ReadToEndAsync();
						Logger.LogError(msg);
						return Json(new {success = false, message = msg, redirectUri, codeUrl});
					}
				}
				catch
				{
					// ignored
				}

				return Json(new {success = false, message = ex.Message, redirectUri, codeUrl});
			}
		}

		/// <summary>
		/// Снимает авторизацию в ЦОИ
		/// </summary>
		/// <param name="rtsAuthAdapter"></param>
		/// <param name="ci">Переменная окружения - имя приложения</param>
		/// <param name="rid">На этапе авторизации id клиента Authorization Flow генерируется на сервере и передается в url, на этапе звпроса access token - приходит в параметрах вместе с code и state и являются доказательтвом легитимности запроса </param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		[HttpPost]
		[AllowAnonymous]
		public async Task<object> RtsToken([FromServices] RtsAuthAdapter rtsAuthAdapter, Guid rid, string ci, CancellationToken cancellationToken)
		{
			try
			{
				// Переопределить текущего пользователя по ci
				UserSession = await UserSession.GetCurrentUserAsync(ci, Logger, UserSessionStorage, false, default);

				var settings = await m_rthAuthClientProvider.GetSettingsAsync(UserSession, rtsAuthAdapter, cancellationToken);

				var rtsAuthClient =
					await m_rthAuthClientProvider.GetAsync(settings, rtsAuthAdapter, UserSession, rid, cancellationToken);

				await rtsAuthClient.DeleteAsync(rtsAuthAdapter, cancellationToken);

				return new ContentResult
				{
					Content = JsonConvert.SerializeObject(rtsAuthClient.StateInfo,
						new RtsAuthJsonSerializerSettings())
				};
			}
			catch (System.Exception ex)
			{
				return CreateAndLogJsonError(ex, "Ошибка выполнения операции", "");
			}
		}

		#endregion
	}
}
