using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.WebNext.Models.Cache;

namespace Allabex.WebNext.Reports.Controllers
{
    /// <summary>
    /// Base of the report-printing controllers built around one adapter, with the shared cache
    /// store (the newer one-parameter form of the older two-parameter PrintController).
    /// </summary>
    public abstract class PrintController<TAdapter> : BaseAdapterController<TAdapter>
    {
        /// <summary>
        /// Shared cache store for all derived print controllers; set once in the constructor.
        /// </summary>
        protected readonly ICacheStorage CacheStorage;

        protected PrintController(AdapterControllerDeps<TAdapter> deps, ICacheStorage cacheStorage) : base(deps)
        {
            CacheStorage = cacheStorage;
        }
    }
}
