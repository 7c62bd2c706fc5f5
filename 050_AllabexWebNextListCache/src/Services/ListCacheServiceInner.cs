/*
 * Exposes the list cache service under a second interface: the class adds no behavior and passes
 * every dependency it receives straight to the base service constructor.
 */
using System;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.Webservice.Client.LongCommands;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.ListCache.Services
{
    /// <summary>
    /// Declares no members of its own, so all its behavior comes from ListCacheService.
    /// </summary>
    public class ListCacheServiceInner : ListCacheService, IListCacheServiceInner
    {
        /// <summary>
        /// Arguments go unchanged and in the same order to the base constructor, so any change to
        /// the base signature must be matched here.
        /// </summary>
        public ListCacheServiceInner(
            DataLoaderModel2 dataLoaderModel,
            Core.DomainObjects.Adapters.SettingsAdapter settingsAdapter,
            DbAccess.ListCacheAdapter cacheAdapter,
            MQ.Core.Broker broker,
            Func<Type, LongCommandHandler> longCommandHandlerFactory,
            ILoggerFactory loggerFactory)
            : base(dataLoaderModel, settingsAdapter, cacheAdapter, broker, longCommandHandlerFactory, loggerFactory)
        {
        }
    }
}
