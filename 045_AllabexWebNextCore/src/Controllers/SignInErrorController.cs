using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.Models.Error;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// The page a failed sign-in through the identity provider ends on (WebConfigureOpenIdConnectOptions
    /// sends the user to it with the error and its description): the error, its texts and the address that
    /// retries the sign-in.
    /// </summary>
    public class SignInErrorController : BaseController
    {
        public SignInErrorController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor) : base(loggerFactory, userSessionAccessor)
        {
        }

        [AllowAnonymous]
        [HttpGet("/" + WebConfigureOpenIdConnectOptions.ERROR_URL)]
        public SignInError Index([FromQuery(Name = WebConfigureOpenIdConnectOptions.OIDC_ERROR_PARAM)] string error,
            [FromQuery(Name = WebConfigureOpenIdConnectOptions.OIDC_ERROR_DESCRIPTION_PARAM)] string errorDescription)
        {
            return new SignInError(Request.PathBase.Value, error, errorDescription ?? "", "");
        }
    }
}
