/*
 * Pauses every action it marks for a fixed time before running it, and turns a client disconnect
 * during that pause into a 499 status result instead of an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.WebNext.Core.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ThrottleRequestAttribute : Attribute, IAsyncActionFilter
    {
        private readonly int _delayMilliseconds;

        /// <summary>
        /// The default pause is 1500 ms; zero runs the action at once.
        /// </summary>
        public ThrottleRequestAttribute(int delayMilliseconds = 1_500)
        {
            _delayMilliseconds = delayMilliseconds;
        }

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            CancellationToken cancellationToken = context.HttpContext.RequestAborted;

            try
            {
                await Task.Delay(_delayMilliseconds, cancellationToken);

                await next();
            }
            catch (TaskCanceledException)
            {
                // Reached when the request is aborted during the pause; next() has not been
                // called, so setting Result skips the action.
                context.Result = new StatusCodeResult(StatusCodes.Status499ClientClosedRequest);
            }
        }
    }
}
