/*
 * Exposes two anonymous HTTP actions, GetVersion and GetFile, that pass the current request to
 * Module and return whatever action result it produces. Each action also passes a callback that
 * writes an exception and message to this controller's logger. The constructor calls Module.Init
 * with the web root path before either action can run.
 */
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.CryptoModule.Web;
using Allabex.Utilities;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Модуль криптографии
    /// </summary>
    [AllowAnonymous]
    public class CryptoModuleController : BaseController<CryptoModuleController>
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="loggerFactory">loggerFactory.</param>
        /// <param name="userSessionAccessor">Сервис получения данных сессии пользователя.</param>
        public CryptoModuleController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
            // This runs on every construction. ASP.NET Core creates a controller per request by
            // default, so Module.Init receives the web root path before each action call.
            Module.Init(BaseServiceContext.WebRootPath);
        }

        /// <summary>
        /// Получение версии модуля.
        /// </summary>
        public Task<IActionResult> GetVersion()
        {
            // Both actions pass the same callback, so Module can record an exception without
            // holding this controller's logger.
            return Module.GetVersion(HttpContext, (exception, message) => Logger.LogError(exception, message));
        }

        /// <summary>
        /// Получение файла.
        /// </summary>
        public Task<IActionResult> GetFile()
        {
            return Module.GetFile(HttpContext, (exception, message) => Logger.LogError(exception, message));
        }
    }
}
