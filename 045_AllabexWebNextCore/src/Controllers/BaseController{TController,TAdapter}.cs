using Allabex.Core.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Base of the controllers that work on one adapter given to them (<see cref="OutcomeAdapter"/>), its
    /// calls made through the host's domain proxy. The controller names itself as the first type parameter.
    /// </summary>
    public abstract class BaseController<TController, TAdapter> : BaseController
    {
        protected BaseController(TAdapter outcomeAdapter, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(loggerFactory, userSessionAccessor)
        {
            OutcomeAdapter = outcomeAdapter;
        }

        /// <summary>
        /// The adapter the controller works on.
        /// </summary>
        protected TAdapter OutcomeAdapter { get; }

        /// <summary>
        /// Runs the calls of the domain objects: the host's, or one in this process when the host has none.
        /// </summary>
        protected IDomainProxy DomainProxy => HttpContext?.RequestServices.GetService<IDomainProxy>() ?? new DomainProxy();
    }
}
