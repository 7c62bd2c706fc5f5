/*
 * Serves HTTP endpoints that read and change per-user settings of objects, each action calling one
 * adapter method through AdapterProxy.ExecuteAsync. Every action with a request body first checks
 * ModelState. Write actions then turn a request user id of 0 into the session user with
 * CheckUserId, and most pass that id to CheckPermission, which compares it with the session. They
 * build command arguments and return the adapter's result unchanged. Read actions reshape their
 * data: GetData maps the loaded tree to navigation nodes, and GetSettings converts image values
 * and hides directory-path properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Exceptions;
using Allabex.Core.Extensions;
using Allabex.Core.Tree;
using Allabex.Utilities;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Allabex.WebNext.Core.Controllers
{
	/// <summary>Контроллер настроек пользователя.</summary>
	public class UserSettingsController : BaseController<ObjSettingsAdapter>
	{
		/// <summary>Конструктор контроллера.</summary>
		/// <param name="adapterProxy">Прокси для адаптеров.</param>
		/// <param name="loggerFactory">Фабрика для логирования в контроллере.</param>
		/// <param name="userSessionAccessor">Принимать онлайн данные сессии пользователя.</param>
		public UserSettingsController(IProxy<ObjSettingsAdapter> adapterProxy, ILoggerFactory loggerFactory,
			IUserSessionAccessor userSessionAccessor) : base(adapterProxy, loggerFactory, userSessionAccessor)
		{
		}

		/// <summary>Процедура получает настройки по списку объектов.</summary>
		/// <param name="requestDto">Объект реквест</param>
		/// <param name="cancellationToken">Токен остановки</param>
		/// <response code="200"></response>
		/// <response code="403"></response>
		/// <returns>Дата и список объектов.</returns>
		[Route("UserSettings-GetData")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<List<TreeNavigation.WebAccessNode>>> GetData([FromBody] ObjCodeRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			// An invalid body stops the request here with ModelStateError, before any field of
			// requestDto is read or the adapter is called.
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// The settings tree is always loaded for the session user, so no CheckUserId or
			// CheckPermission step is needed.
			int userId = UserSession.Id;

			//Параметры запроса
			var identifier = new ObjSettingsIdentifier
			{
				ObjCode = requestDto.objCode,
				Mode = SettingMode.Node,
				Full = true,
				User = userId
			};
			var args = CreateCommandArguments();

			// Only the direct children of the loaded tree's root are mapped by
			// TreeNavigation.GetTree, so the root node itself does not appear in the returned
			// list.
			var outcome = await AdapterProxy
				.ExecuteAsync(
					a => a.LoadOutcomeAsync<NavigationTreeOutcome, ObjSettingsIdentifier>(args, identifier,
						cancellationToken), cancellationToken);

			// смотрим TreeBuilder.GetOutcomeTree() 
			var tree = outcome.Tree.DirectChildren.Nodes.ReturnThanDispose(TreeNavigation.GetTree);
			return tree;
		}

		/// <summary>Получить информацию о пользователях</summary>
		/// <param name="cancellationToken">Токен остановки</param>
		/// <response code="200"/>
		/// <returns>Объект со списком пользователей</returns>
		[Route("UserSettings-GetUsers")]
		[HttpGet]
		public async Task<object> GetUsers(CancellationToken cancellationToken)
		{
			// Advanced users get Full mode with their own id. Everyone else gets IdWithName with
			// UserId 0. For example, a session with id 12 that is not advanced sends Mode
			// IdWithName and UserId 0.
			var mode = UserSession.ConnectionSettings.UserIsAdvanced
				? UsersGroupsMode.Full
				: UsersGroupsMode.IdWithName;

			var userId = mode == UsersGroupsMode.IdWithName ? 0 : UserSession.Id;

			var ugi = new UsersGroupsIdentifier
			{
				Mode = mode,
				UserId = userId
			};

			// Arguments come from CoreManager for the session, not from the base
			// CreateCommandArguments helper that the other actions use.
			var arguments = CoreManager.CreateCommandArguments(UserSession);
			var userList = await AdapterProxy.ExecuteAsync(a => a.GetUsersListAsync(arguments, ugi, cancellationToken),
				cancellationToken);

			// Each item becomes an anonymous object holding its Key and the three members of its
			// tuple value. When Items is null, result stays null and the action returns null
			// instead of an empty array.
			var result = userList.Items?.Select(item =>
				new {item.Key, item.Value.Item1, item.Value.Item2, item.Value.Item3});

			return result?.ToArray();
		}

		/// <summary>Процедура получает пользовательские настройки по объекту.</summary>
		/// <param name="requestDto">Объект запроса</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400">Не указан код объекта.</response>
		/// <returns>Список настроек пользователя.</returns>
		[Route("UserSettings-GetSettings")]
		[HttpPost]
		public async Task<ActionResult<List<ObjProperty>>> GetSettings([FromBody] ObjCodeRequestDto requestDto, CancellationToken cancellationToken = default)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// A null or empty objCode gets a 400 with a fixed message, and the adapter is never
			// called.
			if (string.IsNullOrEmpty(requestDto.objCode))
			{
				return BadRequest("ObjCode cannot be Empty");
			}

			// This reads only the session user's own properties, so no CheckUserId or
			// CheckPermission step is needed.
			int userId = UserSession.Id;
			var args = CoreManager.CreateCommandArguments(UserSession);

			var setts = await AdapterProxy.ExecuteAsync(
				a => a.GetPropertiesAsync(args, requestDto.objCode, userId, cancellationToken), cancellationToken);

			// Properties are changed in place. An IMAGE property with a value has its stored XML
			// form turned into JSON by UsersSettings. An IMAGE property with an empty value is
			// left as it is. DIRPATH properties are filtered out after the conversion step, so the
			// client never receives them.
			var list = setts.Items.Select(pair =>
			{
				var prop = pair.Value;

				if (prop.DataType == "IMAGE" && !string.IsNullOrEmpty(prop.Value))
				{
					var imageUid = UsersSettings.ConvertObjPropertyXmlToJson(pair.Value.Value);
					prop.Value = imageUid;
				}

				return prop;
			}).Where(objProperty => objProperty.DataType != "DIRPATH").ToList();

			return list;
		}

		/// <summary>Экспортировать данные</summary>
		/// <param name="requestDto">Объект запроса</param>
		/// <param name="cancellationToken">Токен остановки</param>
		/// <response code="200"></response>
		[Route("UserSettings-Export")]
		[HttpPost]
		public async Task<object> Export([FromBody] ObjCodeRequestDto requestDto, CancellationToken cancellationToken = default)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// The objCode is upper-cased and sent with the session's WBVersion. Only the Message
			// of the adapter result goes back to the client.
			var args = CreateCommandArguments();
			var result = await AdapterProxy.ExecuteAsync(a =>
				a.ExportAsync(args, requestDto.objCode.ToUpper(), UserSession.WBVersion, cancellationToken), cancellationToken);
			return result.Message;
		}
		
		/// <summary>Процедура очищает настройку пользователя.</summary>
		/// <param name="requestDto">Обьект запроса</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400"></response>
		/// <response code="403"></response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-ClearProperty")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> ClearProperty([FromBody] UserSettingsDataTypeRequestDto requestDto,
			CancellationToken cancellationToken)

		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// Checks run in a fixed order: CheckParams throws BadHttpRequestException if objCode
			// or propCode is missing, then the user id is resolved, and only then is permission
			// checked against that resolved id.
			CheckParams(requestDto);
			int userId = CheckUserId(requestDto.userId);
			CheckPermission(userId);

			//Параметры запроса
			var arguments = CreateCommandArguments(requestDto.objCode, requestDto.propCode,
				requestDto.dictCode, userId, requestDto.dataType);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.ClearPropertyAsync(arguments, cancellationToken),
					cancellationToken);
			return result;
		}

		/// <summary> Процедура сбрасывает настройку пользователя.</summary>
		/// <param name="requestDto">Обьект запроса</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400">Bad Request</response>
		/// <response code="403">Отказано в доступе</response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-ResetProperty")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> ResetProperty([FromBody] UserSettingsRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// CheckPermission must follow CheckUserId, because it compares the resolved id and not
			// the raw 0 that the client may send.
			int userId = CheckUserId(requestDto.userId);
			CheckPermission(userId);

			var arguments = CreateCommandArguments(requestDto.objCode, requestDto.propCode,
				userId);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.ResetPropertyAsync(arguments, cancellationToken),
					cancellationToken);
			return result;
		}

		/// <summary> Процедура сбрасывает настройку всем пользователям.</summary>
		/// <param name="requestDto">Обьект запроса</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400">Bad Request</response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-ResetPropertyAll")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> ResetPropertyAll([FromBody] UserSettingsRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// Only session.IsAdmin is checked here. A session that is only IsGeneralAdmin gets
			// 403, although CheckPermission would accept it.
			if (!UserSession.IsAdmin)
			{
				return Forbid();
			}

			// No user id is passed, so the reset is not limited to one user.
			var arguments = CreateCommandArguments(requestDto.objCode, requestDto.propCode);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.ResetPropertyAllAsync(arguments, cancellationToken),
					cancellationToken);
			return result;
		}

		/// <summary>Процедура сохраняет пользователей для свойства.</summary>
		/// <param name="requestDto">Обьект запроса.</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400">Bad Request</response>
		/// <response code="403">Отказано в доступе</response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-SetPropertyUsers")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> SetPropertyUsers([FromBody] UserSettingUidsRequestDto requestDto, CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// The permission check uses the owner id resolved from requestDto.userId. The list in
			// requestDto.uids is forwarded as is, without any per-uid check.
			int uid = CheckUserId(requestDto.userId);
			CheckPermission(uid);

			//Параметры запроса
			var arguments = CreateCommandArguments(
				requestDto.objCode,
				requestDto.propCode,
				uid,
				requestDto.uids);

			var result = await AdapterProxy.ExecuteAsync(a => a.SetPropertyUsersAsync(arguments, cancellationToken),
				cancellationToken);
			return result;
		}

		/// <summary>Процедура сохраняет значение для справочного свойства.</summary>
		/// <param name="requestDto">Обьект запроса.</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400">Bad Request</response>
		/// <response code="403">Отказано в доступе</response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-SavePropertyRefer")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> SavePropertyRefer([FromBody] UserSettingsSaveReferRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			int userId = CheckUserId(requestDto.userId);
			CheckPermission(userId);

			// The added and removed links are both sent in one call, so the adapter applies them
			// together for the resolved user.
			var arguments = CreateCommandArguments(requestDto.addedLinks,
				requestDto.removedLinks, requestDto.objCode, requestDto.propCode,
				requestDto.dictCode, userId);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.SaveReferAsync(arguments, cancellationToken), cancellationToken);
			return result;
		}

		/// <summary>Процедура сохраняет пользовательские настройки по объекту.</summary>
		/// <param name="requestDto">Объект запроса.</param>
		/// <param name="cancellationToken">Токен остановки.</param>
		/// <response code="200"></response>
		/// <response code="400"></response>
		/// <response code="403">Отказано в доступе</response>
		/// <returns>Результат операции.</returns>
		[Route("UserSettings-Save")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(SaveResult))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<SaveResult>> Save([FromBody] UserSettingsPropListRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// A null list gets a 400. An empty list passes through to the adapter.
			if (requestDto.propsList is null)
			{
				return BadRequest("Нет настроек для сохранения");
			}

			// IMAGE properties with a non-empty value are converted from the client form to XML
			// before saving. This is the reverse of the conversion in GetSettings.
			foreach (var property in requestDto.propsList)
			{
				if (property is {DataType: "IMAGE", Value.Length: > 0})
				{
					property.Value =
						UsersSettings.ConvertObjectPropertyImageDataToXml(property.Value);
				}
			}

			// The static schema cache is cleared before the permission check. So it is emptied
			// even when CheckPermission later throws and nothing is saved.
			StaticCache.ListSchemaDictionary.Clear();
			//Оставим это тут чтобы сбрасывать кеш при обновлении интерфейса.
			int userId = CheckUserId(requestDto.userId);
			CheckPermission(userId);

			//Параметры запроса
			var args = CreateCommandArguments(requestDto.objCode, userId, requestDto.propsList);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.SavePropertiesAsync(args, cancellationToken), cancellationToken);
			return result;
		}

		/// <summary>Метод проверки пользовательских настроек по объекту.</summary>
		/// <param name="requestDto">Объект запроса.</param>
		/// <param name="cancellationToken">Token.</param>
		/// <response code="200"></response>
		/// <response code="400">Объект запроса не корректен.</response>
		/// <response code="403">Отказано в доступе</response>
		/// <returns>Результат проверки пользовательских настроек по объекту.</returns>
		[Route("UserSettings-CheckSetting")]
		[HttpPost]
		[ProducesResponseType(StatusCodes.Status200OK, Type = typeof(CheckSettingsResultDto))]
		[ProducesResponseType(StatusCodes.Status400BadRequest)]
		[ProducesResponseType(StatusCodes.Status403Forbidden)]
		public async Task<ActionResult<CheckSettingsResultDto>> CheckSetting([FromBody] UserSettingsSaveRequestDto requestDto,
			CancellationToken cancellationToken)
		{
			if (!ModelState.IsValid)
			{
				return ModelStateError();
			}

			// Only the user id is resolved here. No CheckPermission call is made, so any user id
			// can be checked.
			int userId = CheckUserId(requestDto.userId);
			var args = CreateCommandArguments(requestDto.objCode, requestDto.propCode,
				requestDto.value, userId);

			var result =
				await AdapterProxy.ExecuteAsync(a => a.CheckSettingAsync(args, cancellationToken),
					cancellationToken);
			// isValid is false only when the adapter returns Code 3. A null result gives a null
			// Code, which is not 3, so isValid is true. Code 0 or 1 also gives true.
			return new CheckSettingsResultDto
			{
				isValid = result?.Code != 3,
				result = result
			};
		}

		/// <summary>
		/// Access is allowed when propertyUserId is 0, when the session is IsAdmin or
		/// IsGeneralAdmin, or when the id equals the session id. Otherwise AuthorizationException
		/// is thrown. For example, a non-admin session with id 5 passes for 5 but throws for 7.
		/// </summary>
		private void CheckPermission(int propertyUserId)
		{
			UserSession session = UserSession;
			bool isAdmin = session.IsGeneralAdmin || session.IsAdmin;

			if (propertyUserId != 0 && !isAdmin)
			{
				if (session.Id != propertyUserId)
				{
					throw new AuthorizationException(LocalizableResources.UserSettingsController_CheckPermission_Ошибка_доступа);
				}
			}
		}

		/// <summary>
		/// A value of 0 means the current user. For example, with session id 5, 0 becomes 5 while 7
		/// stays 7. So after this call the id is 0 only if the session id is 0.
		/// </summary>
		private int CheckUserId(int userId)
		{
			return userId == 0 ? UserSession.Id : userId;
		}

		/// <summary>
		/// Both codes are required. The exception message names the two fields without saying which
		/// one was missing.
		/// </summary>
		private void CheckParams(UserSettingsRequestDto requestDto)
		{
			if (string.IsNullOrEmpty(requestDto.objCode) || string.IsNullOrEmpty(requestDto.propCode))
			{
				throw new BadHttpRequestException("objCode, propCode");
			}
		}
	}
}
