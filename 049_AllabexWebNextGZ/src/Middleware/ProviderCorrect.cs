using System.Threading.Tasks;
using Allabex.WebNext.Core;
using Microsoft.AspNetCore.Http;
using System;
using System.Runtime.ExceptionServices;

namespace Allabex.WebNext.GZ.Middleware {
    /// <summary>
    /// Enable document access from a gz provider.
    /// </summary>
    public class ProviderCorrect {
        private readonly RequestDelegate _next;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="next">A function that can process an HTTP request.</param>
        public ProviderCorrect(RequestDelegate next) {
            _next = next;
        }

        /// <summary>
        /// Call the next delegate/middleware in the pipeline.
        /// </summary>
        /// <param name="userSessionAccessor">An interface for accessing UserSession.</param>
        public async Task Invoke(HttpContext context, IUserSessionAccessor userSessionAccessor) {
            try {
                // Set before the next step runs so later middleware and endpoints read this value.
                userSessionAccessor.SourceDocument = "gz";
                await _next(context);
            }
            catch (Exception ex) {
                // Rethrows the same exception with its original stack trace kept, so callers see
                // where it was first thrown.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }
    }
}
