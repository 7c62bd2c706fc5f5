/*
 * Holds each call to a marked action for a fixed delay before it runs; a client disconnect during
 * the wait ends the request with 499 instead.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Allabex.GarKs.Connector.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ThrottleRequestAttribute : Attribute, IAsyncActionFilter
    {
        private readonly int m_delayMilliseconds;

        public ThrottleRequestAttribute(int delayMilliseconds = 1500)
        {
            m_delayMilliseconds = delayMilliseconds;
        }

        /// <summary>
        /// With [ThrottleRequest(2000)] a request waits 2 s; if the client aborts after 1 s,
        /// Task.Delay throws on RequestAborted and the action is never invoked.
        /// </summary>
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            var cancellationToken = context.HttpContext.RequestAborted;

            try
            {
                await Task.Delay(m_delayMilliseconds, cancellationToken);

                await next();
            }
            catch (TaskCanceledException)
            {
                context.Result = new StatusCodeResult(499); // client cancel code
            }
        }
    }
}
