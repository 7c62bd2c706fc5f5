using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Base of the web core's controllers: the user session of the request, a logger named after
    /// the controller and the common error answers.
    /// </summary>
    public abstract partial class BaseController : Controller
    {
        protected BaseController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
        {
            m_userSessionAccessor = userSessionAccessor;
            m_logger = loggerFactory.CreateLogger(GetType());
        }

        /// <summary>
        /// For a controller given none of these: its logger and session accessor are the request's services.
        /// </summary>
        protected BaseController()
        {
        }

        private ILogger m_logger;
        private IUserSessionAccessor m_userSessionAccessor;

        protected ILogger Logger => m_logger ??= HttpContext.RequestServices.GetRequiredService<ILoggerFactory>().CreateLogger(GetType());

        protected IUserSessionAccessor UserSessionAccessor => m_userSessionAccessor ??= HttpContext.RequestServices.GetRequiredService<IUserSessionAccessor>();

        /// <summary>
        /// Session of the user behind the request; null when the request has none.
        /// </summary>
        protected UserSession UserSession => UserSessionAccessor.UserSession;

        /// <summary>
        /// Source of documents the request works with (its schema provider and list cache); null names the core.
        /// </summary>
        protected string SourceDocument => UserSessionAccessor.SourceDocument;

        /// <summary>
        /// Client id of the request's sign-in.
        /// </summary>
        protected string ClientId => HttpContext.GetClientId();

        /// <summary>
        /// The main data source of the user's session.
        /// </summary>
        protected Allabex.Core.Data.DataSource DataSource => UserSession?.DataSource;

        /// <summary>
        /// Arguments of a command on the session's data source, with the given values as its arguments.
        /// </summary>
        protected Allabex.Core.Data.CommandArguments CreateCommandArguments(params object[] args) => UserSession.CreateCommandArguments(args);

        /// <summary>
        /// Answers a request that failed validation with 400 and the validation messages.
        /// </summary>
        protected ActionResult ModelStateError()
        {
            var messages = ModelState.Values
                .SelectMany(v => v.Errors)
                .Select(e => string.IsNullOrEmpty(e.ErrorMessage) ? e.Exception?.Message : e.ErrorMessage);

            return BadRequest(new ErrorInfo
            {
                isClient = true,
                Text = string.Join(Environment.NewLine, messages)
            });
        }

        /// <summary>
        /// Whether the user's session works through the authorization service (its sign-in's authorization type has SECURITY_SERVICE).
        /// </summary>
        protected bool IsAuthService() =>
            UserSession != null && (UserSession.AuthorizationType & Allabex.Core.Configuration.AuthorizationType.SECURITY_SERVICE) != 0;

        /// <summary>
        /// Whether the request's model is valid; the validation messages, one to a line, when it is not.
        /// </summary>
        protected bool CheckModelState(out string message)
        {
            message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors)
                .Select(e => string.IsNullOrEmpty(e.ErrorMessage) ? e.Exception?.Message : e.ErrorMessage));
            return ModelState.IsValid;
        }

        /// <summary>
        /// Logs the exception with the text and builds its report: the text is shown to the user
        /// and the exception's message added to it.
        /// </summary>
        protected Task<ErrorInfo> CreateAndLogError(Exception exception, string text, string recommendation = null)
        {
            Logger.LogError(exception, text);

            var errorInfo = ErrorManager.CreateError(exception);
            errorInfo.AddInfo = errorInfo.Text;
            errorInfo.Text = text;
            if (!string.IsNullOrEmpty(recommendation))
            {
                errorInfo.Recommendations = recommendation;
            }

            return Task.FromResult(errorInfo);
        }
    }
}
