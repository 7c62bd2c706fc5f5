using Allabex.Core.Exceptions;
using Allabex.Core.WebNext.Models.Core;
using Allabex.ErrorManager.Client;
using Allabex.MQ.Core.Exceptions;
using Microsoft.Extensions.Logging;

namespace Allabex.Core.WebNext.Models.Error;

/// <summary>
/// Turns exceptions into the error reports of the web client, logging them with the user they
/// happened to.
/// </summary>
public class WebErrorHelper
{
    /// <summary>
    /// Report of the exception: a task's exception wrapping one error is reported as that error;
    /// the message (when given) is what the user sees. isClient marks an error of the request
    /// itself, which is shown as it stands.
    /// </summary>
    public ErrorInformation CreateError(Exception exception, string message = "", string recommendation = "", WebApplicationContext webApplicationContext = null,
        bool isClient = false, UserSession userSession = null)
    {
        if (exception is AggregateException { InnerExceptions.Count: 1 } aggregate)
            exception = aggregate.InnerExceptions[0];
        return ErrorInformation.FromException(exception, isClient ? exception.Message : message, recommendation);
    }

    /// <summary>
    /// Logs the exception with the user and the message.
    /// </summary>
    public Task LogError(ILogger logger, UserSession userSession, Exception exception, string message, string recommendation)
    {
        logger.LogError(exception, "{Message} (пользователь {User}) {Recommendation}", message, userSession?.Name, recommendation);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Logs the exception and gives its report; the group tells where the error arose.
    /// </summary>
    public async Task<ErrorInformation> CreateAndLogErrorAsync(Exception exception, ILogger logger, UserSession userSession, string message = "", string recommendation = "",
        ExceptionGroup exceptionGroup = ExceptionGroup.None)
    {
        await LogError(logger, userSession, exception, string.IsNullOrEmpty(message) ? $"Ошибка ({exceptionGroup})" : message, recommendation).ConfigureAwait(false);
        return CreateError(exception, message, recommendation, null, false, userSession);
    }

    /// <summary>
    /// Report of a call whose message queue is missing: the service behind it is not running.
    /// </summary>
    public async Task<ErrorInformation> QueueException(QueueNotFoundException exception, ILogger logger, UserSession userSession)
    {
        return await CreateAndLogErrorAsync(exception, logger, userSession, exception.Message,
            "Проверьте, что служба обработки очереди запущена. Сообщите администратору системы.").ConfigureAwait(false);
    }

    /// <summary>
    /// Report of an exception of a long task: an error meant for the user (SoftException) is only
    /// reported, any other is logged as well.
    /// </summary>
    public async Task<ErrorInformation> ProccessException(Exception exception, UserSession userSession, ILogger logger)
    {
        if (exception is SoftException)
            return CreateError(exception, userSession: userSession);
        return await CreateAndLogErrorAsync(exception, logger, userSession).ConfigureAwait(false);
    }
}
