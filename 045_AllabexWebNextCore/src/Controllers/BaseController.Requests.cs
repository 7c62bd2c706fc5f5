using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// What the controllers read of the request beside its session: the id of the client's call, its
    /// posted files, the signed-in user; and the answers they build of a value or an error.
    /// </summary>
    public abstract partial class BaseController
    {
        /// <summary>
        /// Id the client gives its call (header "RequestId"), by which it tells the answers and the
        /// progress of its calls apart; the request's own trace id when the client sends none.
        /// </summary>
        protected string RequestId
        {
            get
            {
                var requestId = HttpContext?.Request.Headers["RequestId"].ToString();
                return string.IsNullOrEmpty(requestId) ? HttpContext?.TraceIdentifier : requestId;
            }
        }

        /// <summary>
        /// Answers with the value as JSON.
        /// </summary>
        protected ActionResult ActionResult(object value) => Json(value);

        /// <summary>
        /// Files posted with the request; null when the request is not a form or its form cannot be read.
        /// </summary>
        protected IFormFileCollection TryGetFilesFromRequest()
        {
            try
            {
                return Request.HasFormContentType ? Request.Form.Files : null;
            }
            catch (Exception ex) when (ex is InvalidDataException or IOException)
            {
                Logger.LogWarning(ex, "Файлы запроса не прочитаны");
                return null;
            }
        }

        /// <summary>
        /// The session of the signed-in user; a request without one is refused.
        /// </summary>
        protected UserSession TryGetAuthUser()
        {
            var userSession = UserSession;
            if (userSession == null || !userSession.IsAuthorized)
                throw new Allabex.Core.Exceptions.AuthorizationException("Пользователь не авторизован");
            return userSession;
        }

        /// <summary>
        /// Logs the error with the text and answers with its report and status 500.
        /// </summary>
        protected async Task<ActionResult> CreateAndLog500Error(Exception exception, string text)
        {
            return StatusCode(StatusCodes.Status500InternalServerError, await CreateAndLogError(exception, text));
        }
    }
}
