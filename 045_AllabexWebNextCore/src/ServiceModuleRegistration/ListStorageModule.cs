using Autofac;

using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.WebNext.ListCache.Abstract;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.Services;
using Microsoft.Extensions.Configuration;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
	public class ListStorageModule : Module
	{
		private readonly IConfiguration m_configuration;
		public ListStorageModule(IConfiguration configuration) => m_configuration = configuration;

		protected override void Load(ContainerBuilder builder)
		{
			// Bound from the "ListCache" section; when that binds to nothing, the platform
			// SqlCache connection string is used instead.
			var settings = (ListCacheSettings)m_configuration
				?.GetSection("ListCache")
				?.Get(typeof(ListCacheSettings))
				?? new ListCacheSettings(CustomSettings<SystemSettings, PlatformConfigSection>.Config.SqlCache);

			// A section that exists but has no SqlCache still falls back to the platform
			// connection string.
			if (string.IsNullOrEmpty(settings.SqlCache))
			{
				settings.SqlCache = CustomSettings<SystemSettings, PlatformConfigSection>.Config.SqlCache;
			}

			// The same settings instance is shared by every consumer as a singleton.
			builder.Register(_ => settings).SingleInstance();

			var connectionString = DataProvider.ExtractValues(settings.SqlCache);


			// Each service of an open generic has a registration of its own: with Autofac 9.3.3 an
			// open generic registered as several services fails its first resolve
			// (autofac/Autofac#1503).
			// Only PostgreSQL and SQLite register a "core" cache. Any other source type leaves
			// "core" unregistered, and resolving it fails later rather than here.
			// The core's interface (the sign-in's version) takes the error fallback only where no core cache follows.
			builder.RegisterGeneric(typeof(ListCacheServiceError<,,>))
				.As(typeof(Allabex.Core.ListCache.Abstract.IListCacheService<,,>));
			switch(connectionString.DataSourceType)
			{
				case DbClient.DataSourceTypes.PostgreSql:
				{
					builder.RegisterGeneric(typeof(ListCacheService<,,>))
						.Named("core", typeof(IListCacheService<,,>));
					builder.RegisterGeneric(typeof(ListCacheService<,,>))
						.As(typeof(IListCacheService<,,>));
					builder.RegisterGeneric(typeof(ListCacheService<,,>))
						.As(typeof(Allabex.Core.ListCache.Abstract.IListCacheService<,,>));
					break;
				}
				case DbClient.DataSourceTypes.SqLite:
				{
					// The SQLite cache keeps its tables in files under ./temp/db of the process, made here.
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ListCacheSQLiteHelper.GetPathToTempDb(string.Empty)));
					builder.RegisterGeneric(typeof(ListCacheServiceSQLite<,,>))
						.Named("core", typeof(IListCacheService<,,>));
					builder.RegisterGeneric(typeof(ListCacheServiceSQLite<,,>))
						.As(typeof(IListCacheService<,,>));
					builder.RegisterGeneric(typeof(ListCacheServiceSQLite<,,>))
						.As(typeof(Allabex.Core.ListCache.Abstract.IListCacheService<,,>));
					break;
				}
			}
			
			// Registered after the core service, so with Autofac last-wins ordering an unnamed
			// IListCacheService resolves to this error implementation.
			builder.RegisterGeneric(typeof(ListCacheServiceError<,,>))
				.Named("error", typeof(IListCacheService<,,>));
			builder.RegisterGeneric(typeof(ListCacheServiceError<,,>))
				.As(typeof(IListCacheService<,,>));

			// The proxy is reachable only by the name "service", never as the default.
			builder.RegisterGeneric(typeof(ListCacheServiceProxy<,,>)).Named("service", typeof(IListCacheService<,,>));

			builder.RegisterGeneric(typeof(AutofacListCacheServiceProvider<,,>)).As(typeof(IListCacheServiceProvider<,,>));
		}

		/// <summary>
		/// Picks a cache per document: a registration named after the document id wins, otherwise
		/// the "core" cache is used.
		/// </summary>
		private class AutofacListCacheServiceProvider<TAdapter, TIdentifier, TOutcome> : IListCacheServiceProvider<TAdapter, TIdentifier, TOutcome>
				where TAdapter: DocumentListAdapter<TIdentifier, TOutcome>
				where TIdentifier: DocumentListIdentifier
				where TOutcome: DocumentListOutcome, new()
		{
			private readonly IComponentContext m_componentContext;

			public AutofacListCacheServiceProvider(IComponentContext componentContext) => m_componentContext = componentContext;

			/// <inheritdoc cref="IListCacheServiceProvider{TAdapter,TIdentifier,TOutcome}.GetCache(string)"/>
			public IListCacheService<TAdapter, TIdentifier, TOutcome> GetCache(string documentId)
			{
				if (!string.IsNullOrEmpty(documentId) && m_componentContext.TryResolveNamed<IListCacheService<TAdapter, TIdentifier, TOutcome>>(documentId, out var service)) return service;
				// Throws when no "core" registration exists for the current data source type.
				return m_componentContext.ResolveNamed<IListCacheService<TAdapter, TIdentifier, TOutcome>>("core");
			}
		}
	}
}
