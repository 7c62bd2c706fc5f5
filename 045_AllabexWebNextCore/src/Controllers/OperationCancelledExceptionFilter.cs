using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers;

/// <summary>
/// A request the client abandoned (its cancellation token fired) ends with 499 instead of a server
/// error.
/// </summary>
public class OperationCancelledExceptionFilter : IExceptionFilter
{
    private readonly ILogger<OperationCancelledExceptionFilter> m_logger;

    public OperationCancelledExceptionFilter(ILogger<OperationCancelledExceptionFilter> logger)
    {
        m_logger = logger;
    }

    public void OnException(ExceptionContext context)
    {
        if (context.Exception is OperationCanceledException)
        {
            m_logger.LogTrace("Request was cancelled");
            context.ExceptionHandled = true;
            context.Result = new StatusCodeResult(499);
        }
    }
}
