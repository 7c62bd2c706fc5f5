/*
 * Handles the sign-in flow, the choice of a complex (a mask) for the session, and logout.
 * Credentials and any extra user parameters go to the auth manager. The complex is then read from
 * the session or from the registration model, and LicenseConnect applies the chosen mask to the
 * session's connection settings and connects. All actions share the per-request UserSession and
 * the process-wide WebApplicationContext.Current flags. LicenseConnect reads UserSession without a
 * null check and returns early once a selection is stored, so later calls do not reconnect.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.WebNext.Core.Models.Error;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc;

using Allabex.IdentityModel;
using Allabex.WebNext.Core.Models.Login;
using System.Threading.Tasks;
using System.Threading;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Dto;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер авторизации
    /// </summary>
    public class LoginController : BaseController
    {
        /// <summary>
        /// Resolves a RegistrationModel bound to the current DataSource on each use; it serves the
        /// complex lookup, the connection attempt, login registration and the connection error
        /// text.
        /// </summary>
        private readonly ModelProvider<RegistrationModel> m_modelProviderRegistration;
        /// <summary>
        /// Used only by Logout, to disconnect the current session.
        /// </summary>
        private readonly ILoginManager m_loginManager;
        /// <summary>
        /// Used only by Logout, to supply an external logout redirect and to sign out through it.
        /// </summary>
        private readonly IBaseAuthManager m_baseAuthManager;
        private readonly IAuthManager m_authManager;
        private readonly IConnectionProfilesProvider m_connectionProfilesProvider;

        /// <summary>
        /// Конструктор
        /// </summary>
        public LoginController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor,
            ModelProvider<RegistrationModel> modelProviderRegistration, ILoginManager loginManager,
            IBaseAuthManager baseAuthManager, IAuthManager authManager, IConnectionProfilesProvider connectionProfilesProvider)
            : base(loggerFactory, userSessionAccessor)
        {
            m_modelProviderRegistration = modelProviderRegistration;
            m_loginManager = loginManager;
            m_baseAuthManager = baseAuthManager;
            m_authManager = authManager;
            m_connectionProfilesProvider = connectionProfilesProvider;
        }

        [AllowAnonymous]
        public ActionResult<List<ConnectionProfileDto>> GetConnectionProfiles()
        {
            // Each profile maps to one DTO, so an empty provider yields an empty list rather than
            // an error.
            var profiles = m_connectionProfilesProvider.GetProfiles().Select(p => new ConnectionProfileDto(p)).ToList();
            return Ok(profiles);
        }

        /// <summary>
        /// Проверка данных для входа   
        /// </summary>
        /// <param name="authorizeInfoRequestDto"></param> 
        /// <param name="cancellationToken"></param>   
        [AllowAnonymous]
        public async Task<ActionResult<AuthResultDto>> Authorize([FromBody] AuthorizeInfoRequestDto authorizeInfoRequestDto, CancellationToken cancellationToken)
        {         
            // An invalid body returns the model-state error without calling the auth manager.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // The authorization type is fixed to Online here, and the manager's result is returned
            // unchanged.
            AuthResultDto resultDto = await m_authManager.SignInAsync(HttpContext, UserSession, authorizeInfoRequestDto, AuthorizationType.Online, cancellationToken);

            return resultDto;
        }

        /// <summary>
        /// Продолжение процесса авторизации, если появилась необходимость ввести дополнительные параметры пользователя
        /// </summary>
        /// <param name="continueDto"></param>
        /// <returns></returns>
        [AllowAnonymous]
        public async Task<ActionResult<AuthResultDto>> Continue([FromBody] SearchParamsDto continueDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Hands the extra search parameters to the manager's continuation step, which works on
            // the same HttpContext and UserSession as Authorize.
            AuthResultDto resultDto = await m_authManager.ContinueSignInAsync(HttpContext, UserSession, continueDto, cancellationToken);

            return resultDto;
        }

        public async Task<Complex> GetAvailableComplex(CancellationToken cancellationToken)
        {
            // The complex stored on the session takes precedence. Only when there is none is
            // IgnoreComplex checked, which yields a placeholder with mask 0 and no query.
            if (UserSession.ComplexSelection != null) return UserSession.ComplexSelection.Complex;

            if (WebApplicationContext.Current.IgnoreComplex) return new Complex() { Mask = 0 };
            try
            {
                var args = CreateCommandArguments();
                // The connection arguments carry the session's license app name before the model
                // is queried.
                args.ConnectionSettings.AppName = UserSession.LoginLicenseAppName;
                var model = m_modelProviderRegistration.ResolveModel(DataSource, cancellationToken: cancellationToken);

                return await model.GetComplexAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, is rethrown as ForceLogoutException with
                // the original message and inner exception.
                throw new ForceLogoutException(ex.Message, ex);
            }
        }
        
        public CheckComplexAuthDto CheckComplexAuth()
        {
            // SysAdminOnly skips the step without any mask. A stored selection skips it and
            // reports its mask and remember flag. Otherwise Skip is false.
            if (WebApplicationContext.Current.SysAdminOnly) return new CheckComplexAuthDto { Skip = true };

            Complex complex = UserSession?.ComplexSelection?.Complex;
            if (complex != null) return new CheckComplexAuthDto { Skip = true, Mask = complex.Mask, Remember = complex.RememberSelection };

            return new CheckComplexAuthDto { Skip = false };
        }

        public async Task<ActionResult<QueryResult>> LicenseConnect([FromBody] LicenseConnectRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Returns success without connecting when complexes are ignored or a selection is
            // already held.
            if (WebApplicationContext.Current.IgnoreComplex || UserSession.ComplexSelection != null) return new QueryResult { Result = 0 };

            // The request may send -1 to mean the complex's own mask. For example, mask -1 with
            // complex.Mask 5 connects with mask 5.
            long mask = requestDto.mask;
            bool remember = requestDto.remember;

            try
            {
                // A ForceLogoutException from here is not caught below and propagates to the
                // caller.
                Complex complex = await GetAvailableComplex(cancellationToken);
                if (mask == -1) { mask = complex.Mask; }
                // The selection is stored on the session only once the connection attempt
                // succeeded, so a failed attempt can be repeated.
                var complexSelection = new ComplexSelection() { Mask = mask, Complex = complex};

                ConnectionSettings cs = UserSession.ConnectionSettings;
                // The selection is written into the session's connection settings before the model
                // is resolved and the connection is tried.
                RegistrationModel.SetComplex(complexSelection, cs);
                RegistrationModel model = m_modelProviderRegistration.ResolveModel(DataSource, cancellationToken: cancellationToken);
                ComplexDates complexDates = await model.TryConnectAsync(WebApplicationContext.Current.UseLicensing,  mask, remember, UserSession.AuthorizationType, DataSource, cancellationToken);
                // Only the first successful connection in the process sets the update dates; later
                // ones leave them as they are.
                WebApplicationContext.Current.ComplexUpdDates ??= complexDates;

                // The session is marked authorized and switched to its main data source only after
                // TryConnectAsync returned.
                UserSession.ComplexSelection = complexSelection;
                UserSession.Authorized = true;
                UserSession.SetMainDataSource();
                Logger.LogWarning($"Authorization setting mask {UserSession.Name}-{mask}");

                // DateTime.MinValue means no entry has been recorded for this session, so the
                // login is registered once and the returned time is kept.
                if (UserSession.UserLastEntry == DateTime.MinValue)
                {
                    UserSession.UserLastEntry = await model.RegisterLoginAsync(DataSource, cancellationToken);
                }

                await UserSession.Save(false);

                return new QueryResult { Result = 0 };
            }
            catch (SessionConnectionException ex)
            {
                // Only SessionConnectionException is turned into a result; it carries Result -1,
                // the message and the HResult code. Other exceptions propagate.
                await UserSession.Save(true);
                return new QueryResult {Message = ex.Message, Code = ex.HResult, Result = -1};
            }
        }

        public async Task<string> GetErrorConnect(CancellationToken cancellationToken)
        {
            // The model is resolved here without the cancellation token, which is only passed to
            // the error lookup itself.
            var model = m_modelProviderRegistration.ResolveModel(DataSource);
            string error = await model.GetErrorConnectAsync("web", cancellationToken);

            return error;
        }

        /// <summary>
        ///  Закрытие текущей пользовательской сессии
        /// </summary>
        [AllowAnonymous]
        public async Task<QueryResult> Logout()
        {
            try
            {
                // Logout is anonymous, so a missing session is tolerated and only the disconnect
                // is skipped.
                if (UserSession != null)
                {
                    Logger.LogDebug("Login.Logout -> UserSession.Name={Name}", UserSession.Name);
                    await m_loginManager.Disconnect(UserSession);
                }
                    
                var redirectUri = m_baseAuthManager.GetLogoutRedirectUri(HttpContext);
                // Redirect precedence: the base auth manager's URI comes first and is returned
                // after signing out there.
                if (!string.IsNullOrEmpty(redirectUri))
                {
                    await m_baseAuthManager.SignOutAsync(HttpContext, CancellationToken.None);
                    Logger.LogInformation("Редирект на {Url}", redirectUri);
                    return new QueryResult(1, redirectUri);
                }

                var info = await m_authManager.GetAuthenticationInfoAsync(HttpContext, null);
                if (info.UseAuthenticationService)
                {
                    var request = HttpContext.Request;
                    redirectUri = $"{request.Scheme}://{request.Host}{request.PathBase}/OpenIdConnect/SignOut";
                }
                else
                    await HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);

                // In the cookie branch, redirectUri still holds the null or empty value returned
                // earlier.
                return new QueryResult(1, redirectUri);
            }
            catch
            {
                // Any exception, including one from Disconnect, yields result 0 instead of an
                // error response.
                return new QueryResult(0);
            }
        }

        /// <summary>
        /// Запрос наличия действующей авторизации
        /// </summary>
        [HttpGet]
        public QueryResult IsAuthorized() => new QueryResult((UserSession is { IsAuthorized: true }) ? 1 : 0);


        [AllowAnonymous]
        public async Task<LoginNotificationProxyResponseDto> GetLoginNotifications(CancellationToken cancellationToken)
        {
            try
            {
                // A new provider is built on each call with the controller's logger. On failure
                // only the exception message is logged, and a fixed error text is returned in
                // place of the list.
                LoginNotificationsProvider notificationsProvider = new LoginNotificationsProvider(Logger);
                List<LoginNotification> notifications = await notificationsProvider.GetLoginNotifications(cancellationToken);

                return ProxyStoreResponse<List<LoginNotification>, string, LoginNotificationProxyResponseDto>.CreateSuccessResponse(notifications);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                return ProxyStoreResponse<List<LoginNotification>, string, LoginNotificationProxyResponseDto>.CreateErrorResponse("#err#Ошибка загрузки уведомлений");
            }
        }
    }
}
