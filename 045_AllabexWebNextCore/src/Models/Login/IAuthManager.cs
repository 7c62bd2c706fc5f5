using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.IdentityModel;
using Allabex.Middlewares;
using Allabex.WebNext.Core.Configuration;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Allabex.WebNext.Core.Models.Login;

/// <summary>
/// Авторизация. Есть 2 режима: Первичная(по паролю) и под токенами AuthServer. Токены: AuthorizationCode. Для него нужен SetExecutionContextUserAsync 
/// </summary>
public interface IAuthManager : IBaseAuthManager
{
    /// <summary>
    /// Полуаем информацию об аутентификации.
    /// </summary>
    Task<AuthenticationInfoDto> GetAuthenticationInfoAsync(HttpContext context, string loginHint = null);

    /// <summary>
    /// Процедура авторизации (GetConnection)
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="userSession">Сессия пользователя</param>
    /// <param name="authorizeInfoRequest">Информация о запросе авторизаци</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoAdminRequestDto authorizeInfoRequest, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Процедура авторизации (GetConnection)
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="userSession">Сессия пользователя</param>
    /// <param name="authorizeInfoRequest">Информация о запросе авторизаци</param>
    /// <param name="authorizationType"></param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    Task<AuthResultDto> SignInAsync(HttpContext httpContext, UserSession userSession, AuthorizeInfoRequestDto authorizeInfoRequest, AuthorizationType authorizationType = default(AuthorizationType), CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Получение списка сертификатов для интеракции с AdaptersService
    /// </summary>
    /// <param name="requestDto"></param>
    List<AccountDescription> GetCertAccounts(CertAccountsDto requestDto);

    /// <summary>
    /// Дополнительная процедура, если требуется ответ на вопрос о продолжении входа
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="userSession">Сессия пользователя</param>
    /// <param name="continueDto">Информация о запросе входа</param>
    /// <param name="cancellationToken">Токен отмены</param>
    Task<AuthResultDto> ContinueSignInAsync(HttpContext httpContext, UserSession userSession, SearchParamsDto continueDto, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Отправка письма на сброс пароля
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="login">Имя пользователя</param>
    /// <param name="imagePath"></param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <returns></returns>
    Task SendPasswordRecoveryMessageAsync(HttpContext httpContext, string login, string imagePath, string profile = null, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Процедура проверки данных на сброс пароля по пришедшей ссылке
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="requestDto">Информация о запросе</param>
    /// <param name="cancellationToken">Токен отмены</param>
    ///<returns></returns>
    Task<PasswordPoliciesResponse> CheckPasswordRecoveryRequestAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Установка нового пароля
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="requestDto">Объект запроса</param>
    /// <param name="cancellationToken">Токен отмены</param>
    Task<string> SavePasswordRecoveryAsync(HttpContext httpContext, PasswordRecoveryParamsRequestDto requestDto, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Вызывается при необходимости смены пароля пользователя
    /// </summary>
    /// <param name="httpContext"></param>
    /// <param name="exception">Информация об исключении</param>
    Task HandleInvalidPasswordException(HttpContext httpContext, InvalidPasswordException exception);

    /// <summary>
    /// Метод задает CommandArguments.ExecutionContextUser для интеракции с БД.
    /// Пример: Для вызова процедуры adapters для обновления токенов.
    /// </summary>
    /// <param name="args"></param>
    /// <param name="cancellationToken"></param>
    Task SetExecutionContextUserAsync(CommandArguments args, CancellationToken cancellationToken = default(CancellationToken));
}
