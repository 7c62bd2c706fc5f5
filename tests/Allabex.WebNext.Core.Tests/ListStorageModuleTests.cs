/*
 * Each case builds an Autofac container around ListStorageModule, with the SQL cache connection
 * string as its only configuration. The other registrations are the adapters, logging, memory
 * cache, broker and command factory that the cache services need. The test asks the provider for a
 * document's cache and compares its generic type. It also checks that the named "core" cache and
 * the core interface resolve to the same type.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.MQ.Core;
using Allabex.WebNext.Core.ServiceModuleRegistration;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.DbAccess;
using Allabex.WebNext.ListCache.Services;
using Allabex.Webservice.Client.LongCommands;
using Autofac;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Allabex.WebNext.Core.Tests;

/// <summary>
/// ListStorageModule picks the list cache of a document: the cache registered under the
/// document's name, else the "core" cache of the configured SQL cache (PostgreSQL or SQLite), which the
/// sign-in (the core's interface) takes too.
/// </summary>
public class ListStorageModuleTests
{
    /// <summary>
    /// PostgreSQL gives ListCacheService and SQLite gives ListCacheServiceSQLite, while the
    /// document "service" gets the proxy, even with SQLite configured.
    /// </summary>
    [Theory]
    [InlineData("DataSourceType=PostgreSQL;Host=127.0.0.1;Database=cache", "docs", typeof(ListCacheService<,,>))]
    [InlineData("DataSourceType=SQLite;Data Source=cache.db3", "docs", typeof(ListCacheServiceSQLite<,,>))]
    [InlineData("DataSourceType=SQLite;Data Source=cache.db3", "service", typeof(ListCacheServiceProxy<,,>))]
    public void Cache_of_a_document_follows_the_configuration(string sqlCache, string documentId, Type expected)
    {
        // ListCache:SqlCache is the only configuration key supplied.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["ListCache:SqlCache"] = sqlCache }).Build();
        var provider = new DbAccessProvider();
        var builder = new ContainerBuilder();
        builder.RegisterModule(new ListStorageModule(configuration));
        builder.RegisterGeneric(typeof(DocListLoaderModel<,,>));
        builder.RegisterInstance<IProxy<DocumentListAdapter>>(new AdapterProxy<DocumentListAdapter>(() => new DocumentListAdapter()));
        // The adapter context is built with a null data source; only the provider is given.
        builder.RegisterInstance<IAdapterContext>(new AdapterContext(null, provider));
        builder.RegisterInstance(provider);
        builder.RegisterType<SettingsAdapter>();
        builder.RegisterType<ListCacheAdapter>();
        builder.RegisterType<ListCacheSQLiteAdapter>();
        builder.RegisterInstance<IMemoryCache>(new MemoryCache(new MemoryCacheOptions()));
        builder.RegisterInstance<ILoggerFactory>(NullLoggerFactory.Instance);
        builder.RegisterType<DomainProxy>().As<IDomainProxy>();
        builder.RegisterType<Broker>();
        // Command handlers are made by their parameterless constructors through Activator.
        builder.RegisterInstance<Func<Type, LongCommandHandler>>(type => (LongCommandHandler)Activator.CreateInstance(type));
        using var container = builder.Build();

        var cache = container.Resolve<IListCacheServiceProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>().GetCache(documentId);

        // Generic type definitions are compared, because the resolved types are closed over the
        // three list types.
        Assert.Equal(expected, cache.GetType().GetGenericTypeDefinition());
        // The two interfaces share a name but sit in different namespaces; resolving both must
        // give one service type.
        Assert.Equal(container.ResolveNamed<IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>("core").GetType(),
            container.Resolve<Allabex.Core.ListCache.Abstract.IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>>().GetType());
    }
}
