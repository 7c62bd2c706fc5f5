using System;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Turns exceptions into the error reports the web client shows.
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>
        /// Logs the error with the text and the login of the session's user.
        /// </summary>
        public static Task LogError(Microsoft.Extensions.Logging.ILogger logger, UserSession userSession, Exception exception, string text)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogError(logger, exception, "{Text} ({Login})", text, userSession?.Name);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the error with the text (what was being done), the recommendation and the login of the session's user.
        /// </summary>
        public static Task LogError(UserSession userSession, Exception exception, Microsoft.Extensions.Logging.ILogger logger, string text, string recommendation = null)
        {
            Microsoft.Extensions.Logging.LoggerExtensions.LogError(logger, exception, "{Text} {Recommendation} ({Login})", text, recommendation, userSession?.Name);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Report of the exception under the text shown to the user (the exception's message kept as its further
        /// information; the message itself when there is no text), with the recommendation and the data; informative
        /// when asked or when the error is meant for the user; logged in the session's user's name by the caller.
        /// </summary>
        public static ErrorInfo CreateError(Exception exception, string text, string recommendation, object data, bool isInformative, UserSession userSession)
        {
            var errorInfo = CreateError(exception);
            if (!string.IsNullOrEmpty(text))
            {
                errorInfo.AddInfo = errorInfo.Text;
                errorInfo.Text = text;
            }
            if (!string.IsNullOrEmpty(recommendation))
                errorInfo.Recommendations = recommendation;
            errorInfo.IsInformative |= isInformative;
            return errorInfo;
        }

        /// <summary>
        /// Report of the exception: an error meant for the user (<see cref="SoftException"/>) is
        /// shown as it stands with its recommendation; any other is an error with its details.
        /// A task's exception that wraps a single error is reported as that error.
        /// </summary>
        public static ErrorInfo CreateError(Exception exception)
        {
            if (exception is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
            {
                exception = aggregate.InnerExceptions[0];
            }

            var errorInfo = new ErrorInfo
            {
                Id = Guid.NewGuid(),
                Text = exception.Message
            };

            if (exception is SoftException softException)
            {
                errorInfo.Type = ExceptionType.Soft;
                errorInfo.isClient = true;
                errorInfo.IsInformative = true;
                errorInfo.Recommendations = softException.Recommendation;
            }
            else
            {
                errorInfo.Type = ExceptionType.Error;
                errorInfo.DetailInfo = exception.ToString();
            }

            return errorInfo;
        }
    }
}
