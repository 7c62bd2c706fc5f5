/*
 * Runs an HTTP admin control panel with a login and actions that read and write application
 * configuration, edit login notifications, look up logged errors, and list, create and delete news
 * items stored as mail. A successful login puts a fresh GUID in the session under "AdminKey" and
 * also in the memory cache for one hour. CheckAccess needs both of these plus an allowed caller
 * IP, so each protected action works only after a login in the same session and within that hour.
 * News actions build connection arguments for the configured news account through
 * GetNewsCommandArguments and pass them to the mail group proxy, the mail manager or the mail list
 * adapter. Configuration saves go through AppConfigProcessor, and some also update the in-memory
 * settings object so the new values apply at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Models.Login;
using System.Xml.XPath;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Exceptions;
using Allabex.Core.DomainObjects.Adapters.MailManager;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.DbClient.Configuration;
using Allabex.Core.Common.Application;
using Microsoft.AspNetCore.Http;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Models.CPanel;
using Allabex.WebNext.Core.Models.Mail;
using Allabex.WebNext.Core.Models.Startup;
using Allabex.Webservice.Lib.Extensions;
using Allabex.Utilities;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Hosting;
using Allabex.MailService.Common.Enums;
using Allabex.MailService.Common;
using Allabex.DbClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    using Configuration=Allabex.Core.Configuration;
    /// <summary>
    /// The framework requires no authorization for any action here, so every action except the
    /// login calls CheckAccess itself before doing any work.
    /// </summary>
    [Microsoft.AspNetCore.Authorization.AllowAnonymous]
    public class CPanelController : BaseController
    {
        /// <summary>
        /// Used only by GetNews to load the news account's mail outcome.
        /// </summary>
        private readonly IProxy<MailGroupAdapter> m_mailGroupProxy;
        /// <summary>
        /// Used only by CreateNews to send the news item as mail.
        /// </summary>
        private readonly MailListAdapter m_mailListAdapter;
        /// <summary>
        /// Gives GetNewsCommandArguments the base SQL connection settings, which it then overrides
        /// with the news account.
        /// </summary>
        private readonly Func<string, SqlClientSettings> m_sqlSettingsFactory;
        /// <summary>
        /// Holds admin login keys, with each GUID stored as both key and value, and each entry
        /// expiring one hour after its login.
        /// </summary>
        private readonly IMemoryCache m_memoryCache;
        /// <summary>
        /// Used only by DeleteNews to remove a news item by id.
        /// </summary>
        private readonly IDefaultMailManager m_mailManager;

        public CPanelController(ILoggerFactory loggerFactory,
            MailListAdapter mailListAdapter,
            IDefaultMailManager mailManager,
            Func<string, SqlClientSettings> sqlSettingsFactory,
            IUserSessionAccessor userSessionAccessor,
            IMemoryCache memoryCache,
            IProxy<MailGroupAdapter> mailGroupProxy)
            : base(loggerFactory, userSessionAccessor)
        {
            m_mailListAdapter = mailListAdapter;
            m_memoryCache = memoryCache;
            m_mailGroupProxy = mailGroupProxy;
            m_sqlSettingsFactory = sqlSettingsFactory;
            m_mailManager = mailManager;
        }

        /// <summary>
        /// Returns true only when the session holds a non-empty AdminKey, the remote IP passes
        /// AllowIP, and the cache still has that key. Once the cache entry expires, the check fails
        /// even though the session still has the key. A missing session key returns false silently,
        /// while the other failures log the remote IP.
        /// </summary>
        private bool CheckAccess()
        {
            var m_adminKey = this.HttpContext.Session.GetString("AdminKey");
            if (string.IsNullOrEmpty(m_adminKey))
            {
                return false;
            }
            // The cached value is never read; only the presence of the entry decides access.
            if (LoginHelper.AllowIP(this.HttpContext, true, Logger) && m_memoryCache.TryGetValue(m_adminKey, out string key))
            {
                return true;
            }
            Logger.LogError("Ошибка доступа к конфигуратору ip: " + LoginHelper.GetRemoteIP(HttpContext, true));
            return false;
        }

        /// <summary>
        /// On valid credentials, creates the admin key that CheckAccess later needs. Validation
        /// failures return the error response from CheckValidParams and store nothing.
        /// </summary>
        public ActionResult<LoginCPanelProxyResponseDto> FormAdminCPLogin([FromBody] AuthorizeInfoRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            try
            {
                LoginCPanelProxyResponseDto response = CheckValidParams(requestDto);
                if (response.success == false)
                {
                    return response;
                }

                // Each login makes a new GUID, so logging in again replaces the session's key. The
                // earlier cache entry stays until its own hour runs out.
                var sessKey = Guid.NewGuid().ToString();
                this.HttpContext.Session.SetString("AdminKey", sessKey);
                // The TimeSpan overload sets an absolute expiry counted from now. Nothing in
                // CheckAccess extends it, so the admin must log in again after one hour no matter
                // how active they are.
                m_memoryCache.Set(sessKey, sessKey, TimeSpan.FromHours(1));
                return response;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside CheckValidParams, becomes an error
                // response that carries the exception message.
                return ProxyStoreResponse<string, LoginCPanelProxyResponseDto>.CreateErrorResponse(ex.Message);
            }
        }

        /// <summary>
        /// Checks the IP first, then the credentials, so a disallowed IP never has its login
        /// compared. The admin login and password come from platform settings with an empty
        /// default, and an empty value for either rejects every attempt. Both sides are trimmed and
        /// compared case-sensitively, so a configured "admin " matches a posted " admin". A null
        /// posted login or password throws in Trim, and the caller's catch turns that into an error
        /// response.
        /// </summary>
        private LoginCPanelProxyResponseDto CheckValidParams(AuthorizeInfoRequestDto requestDto)
        {
            var cLogin = requestDto.Login;
            var cPass = requestDto.Password;
            var adminLogin = Configuration.ConfigurationUtils.Get(Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.Settings, "AdminCPLogin", "");
            var adminPass = Configuration.ConfigurationUtils.Get(Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.Settings, "AdminCPPassword", "");


            if (!LoginHelper.AllowIP(HttpContext, true, Logger))
            {
                return ProxyStoreResponse<string, LoginCPanelProxyResponseDto>.CreateErrorResponse("Нет доступа.");
            }
            else if (string.IsNullOrEmpty(adminLogin) ||
                string.IsNullOrEmpty(adminPass) ||
                !(adminLogin.Trim().Equals(cLogin.Trim()) && adminPass.Trim().Equals(cPass.Trim())))
            {
                return ProxyStoreResponse<string, LoginCPanelProxyResponseDto>.CreateErrorResponse("Неверный логин или пароль.");
            }

            return ProxyStoreResponse<string, LoginCPanelProxyResponseDto>.CreateSuccessResponse();
        }

        /// <summary>
        /// A failed access check throws SoftException from outside the try, so it reaches the
        /// caller instead of the error response below. Any failure while reading the config is
        /// logged and returned as an error response with a "#err#"-prefixed message.
        /// </summary>
        public ActionResult<AppConfigProxyResponseDto> GetAppConfig()
        {
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var processor = new AppConfigProcessor();
                var data = processor.GetWebConfigInfo();
                return ProxyStoreResponse<IEnumerable<IConfigurationSection>, string, AppConfigProxyResponseDto>.CreateSuccessResponse(data);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return ProxyStoreResponse<IEnumerable<IConfigurationSection>, string, AppConfigProxyResponseDto>.CreateErrorResponse("#err#Ошибка загрузки конфига");
            }
        }

        /// <summary>
        /// Removes the cache entry before the session key, and after that every CheckAccess call in
        /// this session fails. A result code of 0 is the success value used across this controller.
        /// </summary>
        public ActionResult<QueryResult> FormAdminCPLogout()
        {
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }
            var key = this.HttpContext.Session.GetString("AdminKey");
            m_memoryCache.Remove(key);
            this.HttpContext.Session.Remove("AdminKey");
            return new QueryResult(0);
        }

        /// <summary>
        /// Unlike most actions here, checks access before model state. The path is validated, then
        /// written to the config file, and only after the write succeeds is it copied into the
        /// in-memory settings. A failed save therefore leaves the running value unchanged. Failures
        /// are returned with code -1 rather than thrown.
        /// </summary>
        public ActionResult<QueryResult> SaveNotificationPath(string filePath)
        {
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            try
            {
                // Any exception thrown by validation is caught by the generic handler below and
                // reported as a path save error.
                AdminCP.ValidateNotificationsFilePath(filePath);

                var data = new Dictionary<string, string>
                {
                    { "WarningMessageFile", filePath }
                };
                var processor = new AppConfigProcessor();
                processor.SaveWebConfig(data);
                Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.WarningMessageFile = filePath;
                return new QueryResult(0);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogError(ex, ex.Message);
                // Permission errors get their own message so the admin can tell missing write
                // rights apart from other failures.
                return new QueryResult(-1, "#err#Нет прав для редактирования");
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return new QueryResult(-1, "#err#Ошибка сохранения пути");
            }
        }

        /// <summary>
        /// The request's cancellation token is passed to the provider, so an aborted request can
        /// stop the load.
        /// </summary>
        public async Task<ActionResult<LoginNotificationProxyResponseDto>> GetNotifications(CancellationToken cancellationToken)
        {
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var notificationsProvider = new LoginNotificationsProvider(Logger);
                var notifications = await notificationsProvider.GetLoginNotifications(true, cancellationToken);
                return ProxyStoreResponse<List<LoginNotification>, string, LoginNotificationProxyResponseDto>.CreateSuccessResponse(notifications);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return ProxyStoreResponse<List<LoginNotification>, string, LoginNotificationProxyResponseDto>.CreateErrorResponse("#err#Ошибка загрузки уведомлений");
            }
        }


        /// <summary>
        /// The provider reports success as a bool. A false result and an exception both produce the
        /// same -1 result and message; only the exception is logged.
        /// </summary>
        public ActionResult<QueryResult> SaveNotifications([FromBody] SaveNotificationRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var provider = new LoginNotificationsProvider(Logger);
                return provider.SaveLoginNotifications(requestDto.data) ?
                    new QueryResult(0) :
                    new QueryResult(-1, LocalizableResources.CPanelController_SaveNotifications__err_Ошибка_сохранения_уведомлений);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return new QueryResult(-1, LocalizableResources.CPanelController_SaveNotifications__err_Ошибка_сохранения_уведомлений);
            }
        }

        /// <summary>
        /// Writes the posted key-value map to the config file but does not update the in-memory
        /// settings object, unlike SaveNotificationPath and SaveDBNewsAccount. Failures are thrown
        /// as SoftException rather than returned.
        /// </summary>
        public ActionResult<QueryResult> SaveConfig([FromBody] SaveConfigRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var processor = new AppConfigProcessor();
                processor.SaveWebConfig(requestDto.data);
                return new QueryResult(0);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                // Sorts the failure by its message text: a message containing this phrase, which
                // is .NET's wording for file permission errors, gets the permission-specific error
                // with a hint. Any other failure wraps the original exception.
                if (ex.Message.Contains("Access to the path"))
                {
                    throw new SoftException(LocalizableResources.CPanelController_SaveConfig__err_Нет_доступа_на_запись_файла_конфигурации_, LocalizableResources.CPanelController_SaveConfig_Установите_параметры_доступа__разрешающие_запись);
                }
                else
                {
                    throw new SoftException(LocalizableResources.CPanelController_SaveConfig__err_Ошибка_сохранения_конфигурации_сервера, ex);
                }
            }
        }

        /// <summary>
        /// When GetNewsCommandArguments returns null because the news account or connection is not
        /// set, the action returns an empty list as a success rather than an error.
        /// </summary>
        public async Task<ActionResult<LoginNewsProxyResponseDto>> GetNews()
        {
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var args = GetNewsCommandArguments();
                if (args == null)
                {
                    return ProxyStoreResponse<List<LoginNews>, string, LoginNewsProxyResponseDto>.CreateSuccessResponse(new List<LoginNews>());
                }
                // Passes a default token, so loading is not cancelled when the request is aborted.
                var outcome = await m_mailGroupProxy.ExecuteAsync(a => a.LoadOutcomeAsync(args, default(CancellationToken)));
                List<LoginNews> news = AdminCP.ConvertMailOutcomeToNews(outcome);
                return ProxyStoreResponse<List<LoginNews>, string, LoginNewsProxyResponseDto>.CreateSuccessResponse(news);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                return ProxyStoreResponse<List<LoginNews>, string, LoginNewsProxyResponseDto>.CreateErrorResponse("#err#Ошибка загрузки новостей");
            }
        }

        /// <summary>
        /// Saves the news account to the config file first, then to the in-memory settings, so the
        /// next GetNewsCommandArguments call uses the new account at once. A failed file write
        /// leaves the running values as they were.
        /// </summary>
        public ActionResult<QueryResult> SaveDBNewsAccount([FromBody] SaveDbNewsAccountRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var login = requestDto.login;
                var password = requestDto.password;
                var data = new Dictionary<string, string>
                {
                    { "DbNewsAccount", login },
                    { "DbNewsPassword", password }
                };
                var processor = new AppConfigProcessor();
                processor.SaveWebConfig(data);

                Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.DbNewsAccount = login;
                Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.DbNewsPassword = password;
                return new QueryResult(0);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.CPanelController_SaveDBNewsAccount__err_Ошибка_сохранения_новостого_аккаунта);
            }
        }

        /// <summary>
        /// Searches the error log by date and error id. The found text is returned as the message
        /// of a code-0 result, and a lookup failure is thrown as SoftException.
        /// </summary>
        public async Task<ActionResult<QueryResult>> GetErrorInfo([FromBody] ErrorInfoFinderRequestDto requestDto)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            if (!CheckAccess())
            {
                throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
            }

            try
            {
                var errorText = await new ErrorLogFinder()
                        .WithDate(requestDto.date)
                        .WithErrorId(requestDto.id)
                        .TryFindErrorFromLog();
                return new QueryResult(0, errorText);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ex.Message);
                throw new SoftException(LocalizableResources.CPanelController_GetErrorInfo__err_Ошибка_поиска_ошибки);
            }
        }

        /// <summary>
        /// Starts from the factory's SQL settings and overrides user name, password and host
        /// address with the configured news account and the caller's IP. It returns null when the
        /// user name, database or server is empty, which GetNews treats as no news and DeleteNews
        /// and CreateNews treat as a configuration error. The same argument array is used for
        /// loading, deleting and sending news.
        /// </summary>
        private CommandArguments GetNewsCommandArguments()
        {
            var clientAddress = LoginHelper.GetRemoteIP(HttpContext, false);
            var sqlClientSettings = m_sqlSettingsFactory.GetSqlSettings();
            Allabex.DbClient.ConnectionSettings connSettings = sqlClientSettings.ConnectionSettings;
            connSettings.UserName = Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.DbNewsAccount;
            connSettings.Password = Configuration.CustomSettings<Configuration.SystemSettings, Configuration.PlatformConfigSection>.Config.DbNewsPassword;
            connSettings.UserHostAddress = clientAddress;
            if (string.IsNullOrEmpty(connSettings.UserName) || string.IsNullOrEmpty(connSettings.DataBase) || string.IsNullOrEmpty(connSettings.Server))
            {
                return null;
            }
            var args = new CommandArguments(connSettings);
            args.Arguments = new object[] { 1L, null };
            return args;
        }

        /// <summary>
        /// Opens a connection as the news account and calls the scalar function dbo.user_id with
        /// the account name formatted by ToDBAwareString. Any failure, including a result that
        /// cannot be cast to int, is logged and gives -1, which CreateNews treats as unauthorized.
        /// </summary>
        private int GetUserId(CommandArguments args)
        {
            int uid = -1;
            try
            {
                DbAccess dbAccess = DataProvider.ResolveDataAccess(args);
                using var conn = dbAccess.GetOpenConnection(args.ConnectionSettings, CancellationToken.None);
                uid = (int)dbAccess.ExecuteScalarFunction(
                                        args.ConnectionSettings,
                                        conn,
                                        $"dbo.user_id({args.ConnectionSettings.UserName.ToDBAwareString()})",
                                        Array.Empty<DbParameter>());
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Ошибка при получении UID");
            }

            return uid;
        }

        /// <summary>
        /// The access check runs inside the try, so a denied access is also caught, logged and
        /// rethrown as the generic delete error. The posted id is passed as a one-element array.
        /// </summary>
        public async Task<object> DeleteNews([FromBody] OldNewsRequestDto requestDto)
        {
            try
            {
                if (!CheckAccess())
                {
                    throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
                }

                var args = GetNewsCommandArguments();
                // A null args makes UserName null through the null-conditional access, so an
                // unconfigured account fails here rather than with a NullReferenceException.
                if (string.IsNullOrEmpty(args?.UserName))
                {
                    throw new SoftException(LocalizableResources.CPanelController_DeleteNews__err_Не_задана_конфигурация_новостного_аккаунта);
                }

                await m_mailManager.DeleteMailAsync(args, new[] { requestDto.id }, 0, CancellationToken.None);

                return new QueryResult(0);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                throw new SoftException(LocalizableResources.CPanelController_DeleteNews__err_Ошибка_удаления_новости);
            }
        }
        /// <summary>
        /// Request body shared by CreateNews and DeleteNews. key is required by model validation
        /// but is not read here. id and state are strings that CreateNews parses itself.
        /// </summary>
        public class OldNewsRequestDto
        {
            [Required]
            public string key
            {
                get;
                set;
            }
            public string id
            {
                get;
                set;
            }
            public string theme
            {
                get;
                set;
            }
            public string body
            {
                get;
                set;
            }
            public string state
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Needs the news account to resolve to a positive user id. Otherwise it throws
        /// UnauthorizedAccessException, which the catch turns into the generic save error like
        /// every other failure. Sender and the single recipient are both the news account, and the
        /// sender is marked as a system user.
        /// </summary>
        public async Task<QueryResult> CreateNews([FromBody] OldNewsRequestDto requestDto)
        {
            try
            {
                if (!CheckAccess())
                {
                    throw new SoftException(LocalizableResources.CPanelController_Нет_доступа_);
                }
                var args = GetNewsCommandArguments();
                if (string.IsNullOrEmpty(args?.UserName))
                {
                    throw new SoftException(LocalizableResources.CPanelController_CreateNews__err_Не_задана_конфигурация_новостного_аккаунта);
                }

                int uid = GetUserId(args);
                if (uid > 0)
                {
                    // An empty state defaults to MailState.New. Any other value goes through
                    // Enum.Parse, which accepts a member name or number and throws on anything
                    // else. An empty id gives -1, and a non-numeric id makes int.Parse throw,
                    // which ends in the generic save error.
                    var mailData = new MailData
                    {
                        Theme = requestDto.theme,
                        Body = requestDto.body,
                        TextBody = requestDto.body,
                        Type = EmailType.MessageEmail,
                        State = string.IsNullOrEmpty(requestDto.state) ? MailState.New : (MailState)Enum.Parse(typeof(MailState), requestDto.state),
                        ID = string.IsNullOrEmpty(requestDto.id) ? -1 : int.Parse(requestDto.id),
                        SendTo = new List<MailUserInfoDto>(1)
                        {
                            new MailUserInfoDto()
                            {
                                // The recipient uses the same uid and display name as the sender,
                                // so the item is addressed to the news account itself.
                                Uid=uid,
                                DisplayName = args.ConnectionSettings.UserName
                            }
                        },
                        Sender = new MailUserInfoDto()
                        {
                            Uid = uid,
                            DisplayName = args.ConnectionSettings.UserName,
                            IsSystemUser = true
                        }
                    };
                    await m_mailListAdapter.SendMailAsync(args, mailData);
                }
                else
                {
                    throw new System.UnauthorizedAccessException();
                }
                return new QueryResult(0);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);

                throw new SoftException(LocalizableResources.CPanelController_CreateNews__err_Ошибка_сохранения_новости);
            }
        }
    }
}
