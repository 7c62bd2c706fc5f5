/*
 * Gives print controllers a generic base that adds a cache storage dependency on top of the shared
 * base controller. The constructor passes the adapter, logger factory and session accessor on to
 * the base, then keeps the cache for subclasses to use.
 */
using Allabex.Core.DomainModels.Abstract.Configuration;
using Allabex.Core.DomainModels.Abstract.Core;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Abstract.Connection;
using Allabex.Reports.Core.Interfaces;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.OuterModel;
using Allabex.WebNext.Reports.DomainObjects;
using Allabex.WebNext.Reports.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Allabex.Reports.ModelRegistrations.TO.Reports;
using System.IO.Compression;
using StampInfo = Allabex.Reports.DomainModels.Interfaces.StampInfo;
using Allabex.StampGenerator.Skia.Shared;
using Allabex.StampGenerator.Skia.Initializer;
using Allabex.Reports.DomainModels.ReportGenerators.Interactive;
using Allabex.Core.ReportGenerator.Base.Processors.Interfaces;
using Allabex.Reports.DomainModels.Handlers.Register;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.Reports.Controllers {
    /// <summary>
    /// The first type argument must itself derive from this class with the same adapter type, and
    /// the adapter must be a reference type that implements IAdapter.
    /// </summary>
    public class PrintController<TDerivedController, TOutcomeAdapter> : BaseController<TDerivedController, TOutcomeAdapter>
        where TDerivedController : PrintController<TDerivedController, TOutcomeAdapter>
        where TOutcomeAdapter : class, IAdapter {

        /// <summary>
        /// It is assigned once in the constructor and is read-only after that, so a subclass always
        /// sees the instance it was constructed with.
        /// </summary>
        protected readonly ICacheStorage CacheStorage;
        protected PrintController(ICacheStorage cacheStorage, IUserSessionAccessor userSessionAccessor,
            ILoggerFactory loggerFactory, TOutcomeAdapter adapter) : base(adapter, loggerFactory, userSessionAccessor) {
            CacheStorage = cacheStorage;
        }
    }
}
