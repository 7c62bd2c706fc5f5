/*
 * Reads the SessionStorage setting, a comma-separated list of storage kinds, and registers the
 * matching session storage types in Autofac as single instances. Load first requires a data source
 * from the SQL cache settings and registers the cache settings and cache storage. It then
 * registers expiration settings when needed and walks each listed kind. It ends by adding the
 * expiration monitor for PostgreSQL or SQLite.
 */
using Autofac;
using Allabex.CacheManagerProvider;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Models.Cache;
using Allabex.WebNext.Core.Sessions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
  public class SessionStorageModule : Module
  {
    private readonly IConfiguration m_configuration;

    public SessionStorageModule(IConfiguration configuration)
    {
      m_configuration = configuration;
    }

    protected override void Load(Autofac.ContainerBuilder builder)
    {
      var sessionStorage = m_configuration.GetSection("SystemSettings").Get("SessionStorage", string.Empty);

      // Whitespace is stripped before splitting, so " sql , nosql " becomes "sql,nosql"; an empty
      // setting still yields one empty entry, which reaches the default branch and throws.
      var sessionStorage2 = Regex.Replace(sessionStorage, @"\s+", string.Empty);
      // Duplicates are dropped ignoring case, but the switch below matches only the exact
      // lower-case labels.
      var sessionStorages = sessionStorage2.Split(',').Distinct(StringComparer.OrdinalIgnoreCase).ToList();

      var dataSource = DataProvider.ExtractValues(CustomSettings.Config.SqlCache);
      // With no data source, Load throws before anything is registered.
      if (dataSource is null)
      {
        throw new SoftException(LocalizableResources.SessionStorageModule_Load_Тип_сессионого_кэша_не_определен__Разрешены_значения_sql_или_nosql_);
      }

      // These cache settings are registered for every data source type.
      builder.Register(c => new Allabex.DbClient.Caching.SqlCacheSettings(c.Resolve<DbAccessProvider>(), CustomSettings.Config.SqlCache)).SingleInstance();

      if (dataSource.DataSourceType == DataSourceTypes.PostgreSQL)
      {
        builder.RegisterType<PostgresCacheStorage>().As<ICacheStorage>().SingleInstance();
      }

      if (dataSource.DataSourceType == DataSourceTypes.SQLite)
      {
        builder.RegisterType<SqliteCacheStorage>().As<ICacheStorage>().SingleInstance();
      }

      // Only PostgreSQL and SQLite data sources get a cache storage above and the expiration
      // monitor at the end.
      var isSqlStorageRequired = dataSource.DataSourceType == DataSourceTypes.PostgreSQL || dataSource.DataSourceType == DataSourceTypes.SQLite;
      if (sessionStorages.Contains("nosql") || isSqlStorageRequired)
      {
        // The SessionExpiration string is supplied to the constructor parameter of type string.
        builder.RegisterType<SessionExpirationSettings>()
          .WithParameter(new TypedParameter(typeof(string), CustomSettings.Config.SessionExpiration))
          .SingleInstance();
      }

      // When both kinds are listed, Autofac resolves IUserSessionStorage and ISessionStorage from
      // the last kind registered, so list order decides the default.
      foreach (var sessionStorageData in sessionStorages)
      {
        switch (sessionStorageData)
        {
          case "nosql":
            var noSqlConfiguration = NoSqlCacheConfiguration.Parse(m_configuration.GetSection("SystemSettings").Get("NoSqlCache", string.Empty));
            // A memory cache keeps the sessions in the memory of the process.
            if (noSqlConfiguration.CacheType == NoSqlCacheType.Memory)
            {
              builder.RegisterType<MemoryUserSessionStorage>().As<IUserSessionStorage>().SingleInstance();
              builder.RegisterType<MemorySessionStorage>().As<ISessionStorage>().SingleInstance();
              // The memory cache needs no cache manager check, so the guard is skipped.
              continue;
            }

            GuardNoSqlCacheManager(noSqlConfiguration);
            builder.RegisterType<NoSqlUserSessionStorage>().As<IUserSessionStorage>().SingleInstance();
            builder.RegisterType<NoSqlSessionStorage>().As<ISessionStorage>().SingleInstance();
            continue;
          case "sql":
            // A sql entry with no connection string registers nothing and raises no error.
            if (string.IsNullOrEmpty(dataSource.ConnectionString))
            {
              continue;
            }

            // The same user session storage serves both PostgreSQL and other data sources; only
            // the session storage differs.
            builder.RegisterType<SqliteUserSessionStorage>().As<IUserSessionStorage>().SingleInstance();
            if (dataSource.DataSourceType == DataSourceTypes.PostgreSQL)
            {
              builder.RegisterType<PostgresSessionStorage>().As<ISessionStorage>().SingleInstance();
            }
            else
            {
              builder.RegisterType<SqliteSessionStorage>().As<ISessionStorage>().SingleInstance();
            }

            continue;
          default:
            throw new SoftException(string.Format(LocalizableResources.SessionStorageModule_Load_Тип_сессионого_кэша___0___не_допустим__Разрешены_значения_sql_или_nosql_, sessionStorageData));
        }
      }

      if (isSqlStorageRequired)
      {
        builder.RegisterType<SqlSessionExpirationMonitor>().As<IHostedService>().SingleInstance();
      }
    }

    private void GuardNoSqlCacheManager(NoSqlCacheConfiguration noSqlConfiguration)
    {
      // Only the None cache type is rejected here; the message reports the configured connection.
      if (noSqlConfiguration.CacheType == NoSqlCacheType.None) throw new NoSqlCacheException(string.Format(LocalizableResources.SessionStorageModule_GuardNoSqlCacheManager_Тип_nosql_кэша___0___не_допустим_, noSqlConfiguration.Connection));
    }
  }
}
