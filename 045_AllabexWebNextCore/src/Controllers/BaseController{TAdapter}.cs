using Allabex.DbClient.Interfaces;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Base of the controllers that work through one domain adapter: calls on the adapter go through
    /// <see cref="AdapterProxy"/>. Controllers that name themselves as the type parameter (for their
    /// logger) use the constructor without a proxy.
    /// </summary>
    public abstract class BaseController<TAdapter> : BaseController
    {
        protected BaseController(IProxy<TAdapter> adapterProxy, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            AdapterProxy = adapterProxy;
        }

        protected BaseController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
        }

        /// <summary>
        /// For a controller that names itself and takes its logger and session from the request.
        /// </summary>
        protected BaseController()
        {
        }

        /// <summary>
        /// Runs the calls on the controller's adapter.
        /// </summary>
        protected IProxy<TAdapter> AdapterProxy { get; }
    }
}
