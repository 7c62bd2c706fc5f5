/*
 * Serves the anonymous admin-login endpoints: reading the current database connection profile,
 * signing an administrator in, and splitting a connection text into its parts. Two of the three
 * actions first pass the client IP check in LoginHelper.AllowIP. When the check refuses,
 * GetAdminProfile answers null and ParseLoginParamsString throws. Authorize has no IP check and
 * hands the whole sign-in to the injected auth manager, together with the request's HttpContext
 * and the base class's UserSession.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Allabex.Core;
using Allabex.Core.Common.Application;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Webservice.Lib.Extensions;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// With AllowAnonymous on the class, no action here needs a signed-in user, so the only gate is
    /// the IP check in the actions that call it.
    /// </summary>
    [AllowAnonymous]
    public class AdminLoginController : BaseController
    {
        readonly IAuthManager m_authManager;
        readonly Func<string, SqlClientSettings> m_sqlSettingsFactory;

        public AdminLoginController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor, IAuthManager authManager,
            Func<string, SqlClientSettings> sqlSettingsFactory) : base(loggerFactory,
            userSessionAccessor)
        {
            m_authManager = authManager;
            m_sqlSettingsFactory = sqlSettingsFactory;
        }

        public object GetAdminProfile()
        {
            if (!AllowIP()) return null;
            // Only data source type, server and database are copied into the anonymous result, so
            // no other part of the settings reaches the client.
            var sqlSettings = m_sqlSettingsFactory.GetSqlSettings();
            return new
            {
                DataSourceType = sqlSettings.ConnectionSettings.DataSourceType,
                Server = sqlSettings.ConnectionSettings.Server,
                DataBase = sqlSettings.ConnectionSettings.DataBase
            };
        }

        private bool AllowIP()
        {
            // Both IP-gated actions go through this wrapper, so they share one check and the
            // controller's logger.
            return LoginHelper.AllowIP(HttpContext, false, Logger);
        }

        public async Task<ActionResult<AuthResultDto>> Authorize([FromBody] AuthorizeInfoAdminRequestDto authorizeInfoRequest, CancellationToken cancellationToken)
        {
            // An invalid body returns the model-state error before the auth manager is called.
            if (!ModelState.IsValid) return ModelStateError();
            var resultAuthDto = await m_authManager.SignInAsync(HttpContext, UserSession, authorizeInfoRequest, cancellationToken);
            return resultAuthDto;
        }

        public object ParseLoginParamsString(string loginParamsString)
        {
            if (!ModelState.IsValid) return ModelStateError();
            if (!AllowIP())
                throw new Exception(LocalizableResources.AdminLoginController_Нет_доступа);

            // The fifth out value is discarded. Only data source type, server, database and login
            // are echoed back, and res carries the parser's own return value.
            var res = ApplicationContext.Current.ParseConnectionText(loginParamsString, out var dataSourceType, out var server, out var database, out var login, out _);

            // params is a C# keyword, so the @ prefix is needed; the member is still named params
            // in the result.
            return new
            {
                res = res,
                @params = new
                {
                    dataSourceType = dataSourceType,
                    server = server,
                    dataBase = database,
                    login = login,
                }
            };
        }
    }
}
