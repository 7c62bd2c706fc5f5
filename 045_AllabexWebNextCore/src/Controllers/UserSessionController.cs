/*
 * Serves the usersession endpoints, which report the state of the caller's session and set the
 * service user the session runs as. Both info actions, the anonymous GET with a query hint and the
 * POST with a body, go through GetUserSessionInfo. That method combines authentication data from
 * IAuthManager with the session held by the base controller. UpdateUserContextAsync sets
 * ExecutionContextUser only once per session: it writes the account into the session's connection
 * settings, asks the manager to apply it, and then stores the new settings and saves the session.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Account;
using Allabex.WebNext.Core.Dto.UserSession;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Models.Login;
using IdentityModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.Controllers;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Utilities;
using Newtonsoft.Json;
using Allabex.WebNext.Core.Configuration;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Методы сессии пользователя.
    /// </summary>
    [ApiController]
    [Route("usersession")]
    [Produces("application/json")]
    public class UserSessionController : BaseController
    {
        private readonly IAuthManager m_authManager;

        /// <inheritdoc cref="UserSessionController"/>
        public UserSessionController(
            IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory,
            IAuthManager authManager) : base(loggerFactory, userSessionAccessor)
        {
            m_authManager = authManager;
        }

        /// <summary>
        /// Получение информации о сессии.
        /// </summary>
        /// <param name="loginHint">LoginHint из запроса авторизации (в WebClients используется при SSO).</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <response code="200">Поля ЦК.</response>
        /// <response code="400">Ошибка.</response>
        [HttpGet]
        [AllowAnonymous]
        [ProducesResponseType(typeof(UserSessionInfoResult), 200)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<UserSessionInfoResult>> GetInfoAsync([FromQuery(Name = "loginHint")] string loginHint = null, CancellationToken cancellationToken = default)
        {
            var res = await GetUserSessionInfo(loginHint);
            return res;
        }

        [HttpPost("getInfo")]
        [AllowAnonymous]
        [ProducesResponseType(typeof(UserSessionInfoResult), 200)]
        [ProducesResponseType(400)]
        public async Task<ActionResult<UserSessionInfoResult>> GetInfoAsync([FromBody] UserSessionInfoDto dto, CancellationToken cancellationToken)
        {
            var res = await GetUserSessionInfo(dto.LoginHint);
            return res;
        }

        /// <summary>
        /// Never throws: any failure is logged and the partly filled result is returned, so an
        /// anonymous caller with no session still gets the authentication scheme and flags.
        /// </summary>
        private async Task<UserSessionInfoResult> GetUserSessionInfo(string loginHint)
        {
            var result = new UserSessionInfoResult();
            try
            {
                var authenticationInfo = await m_authManager.GetAuthenticationInfoAsync(HttpContext, loginHint);
                result.LoginHint = loginHint;
                result.SuggestSwitchAccount = false;
                result.Scheme = authenticationInfo.Scheme;
                result.AuthenticationMethod = authenticationInfo.AuthenticationMethod;
                result.UseAuthenticationService = authenticationInfo.UseAuthenticationService;
                result.IsAuthenticated = authenticationInfo.IsAuthenticated;
                result.UseAuthorizationService = authenticationInfo.UseLegacyAuthorizationService;

                // Without a session the answer stops at the authentication fields, and Login,
                // Accounts and the switch hint stay unset.
                if (UserSession == null)
                {
                    return result;
                }

                result.Login = UserSession.Name;
                result.ConnectionResult = UserSession.LoginConnectionResult;
                result.IsAuthorized = UserSession?.IsAuthorized == true;
                // The client id is sent only as its SHA-256 hash.
                result.SidHash = UserSession.ClientId.ToSha256();

                var accounts = UserSession.Accounts ?? Array.Empty<Account>();
                // Accounts are offered only when there is at least one and no service user has
                // been chosen yet. Otherwise the method checks whether the logged-in name differs
                // from the hint.
                if (accounts.Length > 0 && UserSession.ConnectionSettings?.ExecutionContextUser == null)
                {
                    result.Accounts = accounts;
                    result.SuggestSwitchAccount = false;
                }
                else
                {
                    // The comparison ignores case. With Login "ivanov", the hint "IVANOV" gives
                    // false and the hint "petrov" gives true. An empty login or hint also gives
                    // false.
                    result.SuggestSwitchAccount = !string.IsNullOrWhiteSpace(result.Login)
                        && !string.IsNullOrWhiteSpace(result.LoginHint)
                        && !string.Equals(result.Login, result.LoginHint, StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Ошибка при получении информации о пользовательской сессии");
            }
            return result;
        }

        /// <summary>
        /// Изменить cервиcного пользователя идентифицирующего сессию.
        /// </summary>
        [HttpPost("updateUserContext")]
        public async Task<ActionResult<UpdateUserContextResult>> UpdateUserContextAsync([FromBody] ExecutionContextDto dto, CancellationToken cancellationToken)
        {
            try
            {
                ConnectionSettings cs = UserSession.ConnectionSettings;
                // The service user can be set only once per session, so a second request returns
                // (true, false) and changes nothing.
                if (!String.IsNullOrWhiteSpace(cs.ExecutionContextUser))
                {
                    return new UpdateUserContextResult(true, false);
                }

                // After the guard above this is always null or whitespace, and it is the value put
                // back if the manager call fails.
                var previousUser = cs.ExecutionContextUser;
                cs.ExecutionContextUser = dto.AccountName;

                // The manager works on command arguments built from the session, so the new
                // account is set on them as well as on the session's own settings.
                var args = CoreManager.CreateCommandArguments(UserSession);
                args.ConnectionSettings.ExecutionContextUser = dto.AccountName;

                try
                {
                    await m_authManager.SetExecutionContextUserAsync(args, cancellationToken);
                }
                catch
                {
                    cs.ExecutionContextUser = previousUser;
                    throw;
                }

                // The session is updated and saved only after SetExecutionContextUserAsync
                // returns; if it throws, the result is (false, false), nothing is saved and the
                // in-memory settings get back their previous user.
                await UserSession.SetConnectionSettings(args.ConnectionSettings);
                await UserSession.Save();

                return new UpdateUserContextResult(true, true);
            }
            catch (Exception ex)
            {
                // Every failure, including a missing session at the first read of UserSession,
                // ends here and yields (false, false) instead of an error status.
                Logger.LogError(ex, "Ошибка при обновлении ExecutionContextUser: {AccountName}", dto.AccountName);
                return new UpdateUserContextResult(false, false);
            }
        }
    }
}
