using System;
using Allabex.Core.Exceptions;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Turns exceptions into the error reports the web client shows.
    /// </summary>
    public static class ErrorManager
    {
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
