using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Extensions;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Utils;

namespace Allabex.SMEV.Service2.SmevWorkers
{
    /// <summary>
    /// Базовый класс опроса базы данных.
    /// </summary>
    /// <typeparam name="TDbWorkerContext"></typeparam>
    public abstract class DbWorker<TDbWorkerContext> : Worker<TDbWorkerContext>
        where TDbWorkerContext : DbWorkerContext
    {
        /// <summary>
        /// Управляет доступом к драйверу БД.
        /// </summary>
        private readonly DbAccessProvider m_dbAccessProvider;

        /// <summary>
        /// Создает экземпляр <see cref="DbWorker{TDbWorkerContext}"/>.
        /// </summary>
        /// <param name="smevServicePath"></param>
        /// <param name="context"></param>
        /// <param name="sessionLoggerFactory"></param>
        /// <param name="dbAccessProvider"></param>
        protected DbWorker(
            SmevServicePath smevServicePath,
            TDbWorkerContext context,
            SessionLoggerFactory sessionLoggerFactory,
            DbAccessProvider dbAccessProvider) :
            base(smevServicePath, context, sessionLoggerFactory)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        /// <inheritdoc />
        protected override async Task BeginWorkAsync(CancellationToken ct)
        {
            // The base call creates the session logger, so connection details can only be logged
            // after it returns; reversing the order would log through a logger that does not exist
            // yet on the first pass.
            await base.BeginWorkAsync(ct);
            // Runs on every pass of the work cycle, so each session log carries the server and
            // database it used.
            LogConnectionSettings();
        }

        /// <summary>
        /// Выполняет логгирование сведений для доступа к БД.
        /// </summary>
        private void LogConnectionSettings()
        {
            // Settings are read again each time rather than cached, so every session log reflects
            // the current connection string entry.
            var settings = GetConnectionSettings();
            Logger.Info($"Сервер БД: \"{settings.Server}\".");
            Logger.Info($"База данных: \"{settings.DataBase}\".");
        }

        /// <summary>
        /// Возвращает источник данных базы.
        /// </summary>
        /// <returns></returns>
        protected DataSource GetDataSource()
        {
            // Looks up the source by the context's connection string name, the same name used for
            // the settings and clients below.
            return DbConnectionHelper.GetDataSource(Context.DbConnectionStringName);
        }

        /// <summary>
        /// Создает параметры подключения к базе.
        /// </summary>
        /// <returns></returns>
        protected CommandArguments CreateCommandArguments()
        {
            // Builds arguments from freshly read settings; each call returns a new instance.
            var connectionSettings = GetConnectionSettings(Context.DbConnectionStringName);
            return connectionSettings.CreateCommandArguments();
        }

        /// <summary>
        /// Возвращает клиент для доступа к БД в асинхронном режиме.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<KsDbClientAsync> GetDbClientAsync(CancellationToken cancellationToken)
        {
            // Uses the context's connection string name; the other overload accepts settings for a
            // different database.
            var connectionSettings = GetConnectionSettings(Context.DbConnectionStringName);

            return await GetDbClientAsync(connectionSettings, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Возвращает клиент для доступа к БД в асинхронном режиме.
        /// </summary>
        /// <param name="connectionSettings"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected async Task<KsDbClientAsync> GetDbClientAsync(
            ConnectionSettings connectionSettings,
            CancellationToken cancellationToken)
        {
            // Arguments are built from the supplied settings, so a caller may open a client
            // against a database other than the context's.
            var arguments = connectionSettings.CreateCommandArguments();

            // All clients go through the access provider injected into this worker.
            return await arguments.GetDbClientAsync(m_dbAccessProvider, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Возвращает настройки соединения с БД.
        /// </summary>
        /// <returns></returns>
        protected ConnectionSettings GetConnectionSettings()
        {
            return GetConnectionSettings(Context.DbConnectionStringName);
        }

        /// <summary>
        /// Возвращает настройки соединения с БД.
        /// </summary>
        /// <param name="dbConnectionStringName"></param>
        /// <returns></returns>
        private static ConnectionSettings GetConnectionSettings(string dbConnectionStringName)
        {
            return DbConnectionHelper.GetConnectionSettings(dbConnectionStringName);
        }
    }
}
