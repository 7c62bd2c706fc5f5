/*
 * Turns an OperationCanceledException that escapes a controller action into a 499 status response
 * after writing a trace entry. It marks the exception handled, so later handlers do not see it.
 * Other exceptions are left untouched.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace Allabex.Scim.Connector.Filters;

/// <summary>
/// Фильтр для обработки исключений вызванных отменой операции.
/// </summary>
public class OperationCancelledExceptionFilter : IExceptionFilter
{
    private readonly ILogger<OperationCancelledExceptionFilter> m_logger;

    /// <summary>
    /// Создание экземпляра класса.
    /// </summary>
    /// <param name="logger">Журнал.</param>
    public OperationCancelledExceptionFilter(ILogger<OperationCancelledExceptionFilter> logger)
    {
        m_logger = logger;
    }

    /// <inheritdoc />
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is OperationCanceledException)
        {
            m_logger.LogTrace("Request was cancelled");
            context.ExceptionHandled = true;
            // 499 is not a standard HTTP code, and it is used here for any cancellation, whatever
            // its source.
            context.Result = new StatusCodeResult(499);
        }
    }
}
