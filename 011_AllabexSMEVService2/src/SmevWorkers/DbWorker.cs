/*
 * Adds a database connection to the worker framework. DbWorkerContext carries the name of a
 * connection string and puts it into the worker's identity keys. DbWorker uses that name to
 * resolve connection settings through DbConnectionHelper. Derived workers get a data source, the
 * settings or a client from the factory in their dependencies, all keyed by the same context name.
 * At start the worker logs which server and database that name resolves to.
 */
using Allabex.Core.Data;
using Allabex.SMEV.DomainObjects.Data;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers
{
    /// <summary>
    /// Контекст для <see cref="Worker"/>
    /// Содержит данные, срез которых может потребоваться воркеру
    /// </summary>
    public class DbWorkerContext : WorkerContext
    {
        /// <summary>
        /// Имя строки подключения к БД
        /// </summary>
        public string DbConnectionStringName { get; }

        /// <summary>
        /// Создать контекст
        /// </summary>
        public DbWorkerContext(string logStorePath, string dbConnectionStringName) : base(logStorePath)
        {
            DbConnectionStringName = dbConnectionStringName;
        }

        /// <summary>
        /// Обязательные для формирования идентификатора воркера ключи
        /// </summary>
        public override Dictionary<string, object> GetIdKeys()
        {
            // The base keys are only LogStorePath and CycleDelay, so this Add cannot hit a
            // duplicate key. The extra pair makes GetId include text such as
            // "DbConnectionStringName: Main", so two workers that differ only in their database
            // get different ids.
            var keys = base.GetIdKeys();
            keys.Add("DbConnectionStringName", DbConnectionStringName);
            return keys;
        }
    }

    public abstract class DbWorker<TDbWorkerDeps, TDbWorkerContext> : Worker<TDbWorkerDeps, TDbWorkerContext>
        where TDbWorkerDeps : DbWorkerDeps
        where TDbWorkerContext : DbWorkerContext
    {
        protected DbWorker(TDbWorkerDeps deps, TDbWorkerContext context)
            : base(deps, context)
        {
        }

        protected override async Task BeginWorkAsync(CancellationToken ct)
        {
            // Base start-up runs first, and the connection settings are logged only after it
            // completes.
            await base.BeginWorkAsync(ct);

            LogConnectionSettings();
        }

        private void LogConnectionSettings()
        {
            var connectionSettings = this.GetConnectionSettings();

            Logger.Info($"Сервер БД: \"{connectionSettings.Server}\".");
            Logger.Info($"База данных: \"{connectionSettings.DataBase}\".");
        }

        /// <summary>
        /// Получить источник данных.
        /// </summary>
        protected DataSource GetDataSource()
        {
            return DbConnectionHelper.GetDataSource(Context.DbConnectionStringName);
        }

        /// <summary>
        /// Получить db client
        /// </summary>
        protected async Task<KsDbClientAsync> GetDbClientAsync(CancellationToken cancellationToken)
        {
            // Resolves the settings from the context name and passes them to the overload below,
            // which asks the factory in Deps for the client.
            var connectionSettings = GetConnectionSettings(Context.DbConnectionStringName);

            return await GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить db client
        /// </summary>
        protected async Task<KsDbClientAsync> GetDbClientAsync(DbClient.ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            return await Deps.DbClientFactory.GetDbClientAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Получить настройки подключения.
        /// </summary>
        protected DbClient.ConnectionSettings GetConnectionSettings()
        {
            return GetConnectionSettings(Context.DbConnectionStringName);
        }

        private static DbClient.ConnectionSettings GetConnectionSettings(string dbConnectionStringName)
        {
            return DbConnectionHelper.GetConnectionSettings(dbConnectionStringName);
        }
    }
}
