/*
 * Exposes the crypto module's web endpoints without requiring authentication. The constructor
 * initializes the module with the web root path. Each action passes the current HTTP context to
 * the matching module call, along with a callback that writes the module's errors to this
 * controller's logger.
 */
using Allabex.Core;
using Allabex.CryptoModule.Web;
using Allabex.WebNext.Core.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    [AllowAnonymous]
    public class CryptoModuleController : BaseController<CryptoModuleController>
    {
        public CryptoModuleController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
            // Init runs on every construction of the controller, which means once per request that
            // reaches it.
            Allabex.CryptoModule.Web.Module.Init(BaseServiceContext.WebRootPath);
        }

        public Task<IActionResult> GetVersion()
        {
            // The error callback lets the module report failures through the controller's logger
            // without knowing about it.
            return CryptoModule.Web.Module.GetVersion(HttpContext
                , (exception, message) => Logger.LogError(exception, message));
        }

        public Task<IActionResult> GetFile()
        {
            return CryptoModule.Web.Module.GetFile(HttpContext
                , (exception, message) => Logger.LogError(exception, message));
        }
    }
}
