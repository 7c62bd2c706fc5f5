/*
 * Exposes the crypto module's version and file endpoints to anonymous callers. Each action passes
 * the current HTTP context and an error-logging callback to the module, which builds the result.
 * The constructor first points the module at the web root path.
 */
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.CryptoModule.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Crypto.Controllers
{
    [AllowAnonymous]
    public class CryptoModuleController : BaseController
    {
        public CryptoModuleController(BaseControllerDeps deps) : base(deps) {
            // Runs every time the controller is constructed, so Init is called again with the same
            // web root path for each new instance.
            Module.Init(BaseServiceContext.WebRootPath);
        }

        public Task<IActionResult> GetVersion()
        {
            // The lambda sends any exception and message the module reports to this controller's
            // logger at error level.
            return Module.GetVersion(HttpContext, (exception, message) => Logger.LogError(exception, message));
        }

        public Task<IActionResult> GetFile()
        {
            return Module.GetFile(HttpContext, (exception, message) => Logger.LogError(exception, message));
        }

    }
}
