using Allabex.Core.Exceptions;

namespace Allabex.Core.WebNext.Models.Error;

/// <summary>
/// Error report sent to the web client. Field names are lower case because the client reads them
/// as they stand.
/// </summary>
public class ErrorInformation
{
    public bool isError { get; set; } = true;

    /// <summary>
    /// Text shown to the user.
    /// </summary>
    public string message { get; set; }

    /// <summary>
    /// What the user can do about it; empty when nothing is advised.
    /// </summary>
    public string recommendation { get; set; }

    /// <summary>
    /// Type of the exception behind the error.
    /// </summary>
    public string exceptionType { get; set; }

    /// <summary>
    /// Message of the exception behind the error.
    /// </summary>
    public string exceptionMessage { get; set; }

    /// <summary>
    /// Builds the report of an exception. A <see cref="SoftException"/> is meant for the user, so
    /// its own message and recommendation are shown; other exceptions show the given message, or
    /// their own when none is given.
    /// </summary>
    public static ErrorInformation FromException(Exception exception, string message = null, string recommendation = null)
    {
        if (exception is SoftException soft)
        {
            return new ErrorInformation
            {
                message = soft.Message,
                recommendation = soft.Recommendation ?? recommendation,
                exceptionType = soft.GetType().FullName,
                exceptionMessage = soft.Message
            };
        }

        return new ErrorInformation
        {
            message = string.IsNullOrEmpty(message) ? exception?.Message : message,
            recommendation = recommendation,
            exceptionType = exception?.GetType().FullName,
            exceptionMessage = exception?.Message
        };
    }
}
