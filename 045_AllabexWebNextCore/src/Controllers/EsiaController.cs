/*
 * Serves the two anonymous steps of an Esia sign-in. One step returns the authentication URL for
 * the client to follow. The other takes the callback, exchanges its code and state for an account
 * description, stores that description in the session and redirects to the application root.
 */
using Allabex.Core.Configuration;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class EsiaController : BaseController<EsiaController>
    {

        private readonly EsiaService m_esiaService;
        private readonly ILogger<EsiaController> m_logger;

        public EsiaController(EsiaService esiaService, ILogger<EsiaController> logger)
        {
            m_esiaService = esiaService;
            m_logger = logger;
        }

        [AllowAnonymous]
        [HttpGet]
        public string GetRedirectUrl()
        {
            // Scheme, host and path base are joined, and "/ProcessEsiaToken" is appended so that
            // the callback reaches the action below.
            var domain = $"{Request.Scheme}://{Request.Host}{Request.PathBase}";
            var authData = m_esiaService.GetEsiaAuthInfo(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server, CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase, domain + "/ProcessEsiaToken");

            // Null is returned when the service gives no auth data.
            return authData?.AuthentificationUrl;
        }

        [AllowAnonymous]
        [HttpGet("ProcessEsiaToken")]
        public async Task<IActionResult> ProcessEsiaToken([FromQuery] string error_description, [FromQuery] string state, [FromQuery] string error, [FromQuery] string code)
        {
            // If either error field is present, a problem response is returned and no code
            // exchange takes place.
            if (!string.IsNullOrEmpty(error) || !string.IsNullOrEmpty(error_description))
            {
                m_logger.LogWarning(error_description);
                return Problem(detail: error_description, title: error, type: "ProcessEsiaToken");
            }

            var ipAddress = HttpContext.GetIpAddress();

            var description = await m_esiaService.GetAccountDescription(
                code,
                state,
                ipAddress);

            // The description is stored only when one is returned; the redirect happens either
            // way.
            if (description != null)
                HttpContext.Session.SetEsiaAccountDescription(description);

            // An empty path base falls back to "/".
            var pathBase = Request.PathBase.HasValue ? Request.PathBase.Value : "/";
            return LocalRedirect(pathBase);
        }
    }
}
