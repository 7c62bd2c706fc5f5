/*
 * Exposes locale settings: the application-wide default, which needs no sign-in, and the current
 * user's culture name from the session.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core;
using Allabex.DbClient;
using Allabex.Webservice.Client;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    public class LocaleController : BaseController
    {
        public LocaleController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
        }

        [AllowAnonymous]
        public object GetSystemLangSetting()
        {
            return WebLocaleManager.GetAppConfigLocaleSetting();
        }

        public object GetUserLangSetting()
        {
            // The null-conditional makes the action return null instead of throwing when there is
            // no session.
            return UserSession?.CultureName;
        }
    }
}
