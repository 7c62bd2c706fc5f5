using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.SMEV.Service2.Platform;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.Utilities;

namespace Allabex.SMEV.Service2.SmevWorkers
{
    /// <summary>
    /// Базовый класс рабочего.
    /// </summary>
    public abstract class Worker<TWorkerContext> : IWorker
        where TWorkerContext : WorkerContext
    {
        /// <summary>
        /// Пути сервиса СМЭВ.
        /// </summary>
        protected readonly SmevServicePath SmevServicePath;

        /// <summary>
        /// Контекст рабочего.
        /// </summary>
        protected readonly TWorkerContext Context;

        /// <summary>
        /// Создает сессионные логгеры.
        /// </summary>
        private readonly SessionLoggerFactory m_sessionLoggerFactory;

        /// <summary>
        /// Наименование задачи.
        /// </summary>
        protected abstract string Name { get; }

        /// <summary>
        /// Выполняет внутреннюю логику задачи.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns>Есть данные для выполнения.</returns>
        protected abstract Task<bool> InternalWorkAsync(CancellationToken ct);

        /// <summary>
        /// Сессионный логгер.
        /// </summary>
        protected SessionLogger Logger { get; private set; }

        /// <summary>
        /// Происходит создание лог-файла без данных.
        /// </summary>
        protected bool EmptyLog { get; set; }

        /// <summary>
        /// Создает экземпляр <see cref="Worker{TWorkerContext}"/>.
        /// </summary>
        /// <param name="smevServicePath"></param>
        /// <param name="context"></param>
        /// <param name="sessionLoggerFactory"></param>
        protected Worker(
            SmevServicePath smevServicePath,
            TWorkerContext context,
            SessionLoggerFactory sessionLoggerFactory)
        {
            SmevServicePath = smevServicePath;
            Context = context;
            m_sessionLoggerFactory = sessionLoggerFactory;
        }

        /// <inheritdoc />
        public string Id => GetId();

        /// <summary>
        /// Возвращает идентификатор экземпляра.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetId()
        {
            // Gives "Name: value" pairs joined by ", ", for example "Name: Export, Region: 5".
            var keys = GetIdKeys();
            var keysPairs = keys
                .Select(pair => $"{pair.Key}: {pair.Value}");
            var id = string.Join(", ", keysPairs);

            return id;
        }

        /// <summary>
        /// Возвращает ключи идентификатора экземпляра.
        /// </summary>
        /// <returns></returns>
        protected virtual Dictionary<string, object> GetIdKeys()
        {
            // Name is added first, so it leads the identifier string.
            var keys = new Dictionary<string, object>
            {
                { nameof(Name), Name }
            };

            var contextKeys = Context.GetIdKeys();

            // Dictionary.Add throws on a duplicate key, so a context key named "Name" or a
            // repeated key fails the identifier build.
            contextKeys
                .ForEach(pair => keys.Add(pair.Key, pair.Value));

            return keys;
        }

        /// <summary>
        /// Возвращает путь лог-хранилища.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetLogStorePath()
        {
            return Context.LogStorePath;
        }

        /// <summary>
        /// Создает сессионный логгер.
        /// </summary>
        protected virtual void CreateSessionLogger()
        {
            var logStorePath = GetLogStorePath();
            var tempPath = SmevServicePath.ApplicationTempPath;

            // A new logger replaces the previous one on each pass, so every pass gets its own
            // session log and temp directory.
            Logger = m_sessionLoggerFactory(logStorePath, tempPath);
            Logger.SaveType = Context.LogSaveType;
        }

        /// <summary>
        /// Сохраняет данные сессионного логгера.
        /// </summary>
        protected virtual void SessionLoggerSave()
        {
            try
            {
                // A pass flagged as empty is not saved unless the context asks for empty logs to
                // be kept.
                if (EmptyLog && !Context.LogEmptyLog)
                    return;

                Logger.SaveIfEnable();
            }
            finally
            {
                // The temp directory is removed even when the save is skipped or throws, so passes
                // do not leave temp data behind.
                PathHelper.DeleteDirectory(Logger.TempPath);
            }
        }

        /// <inheritdoc />
        public virtual async Task WorkAsync(CancellationToken ct)
        {
            await WorkWithSyncAsync(ct).ConfigureAwait(false);

            // Forces a full collection, with finalizers drained between the two passes, after
            // every run, including one skipped at shutdown.
            GCCollect();
        }

        /// <summary>
        /// Выполняет сбор мусора.
        /// </summary>
        private static void GCCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Выполняет рабочую логику с синхронизацией.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task WorkWithSyncAsync(CancellationToken ct)
        {
            // Once shutdown has begun, no new run starts; a run already in its cycle is not
            // stopped by this check.
            if (WorkersSynchronizer.IsShutdown)
                return;

            try
            {
                // BeginWorker is inside the try so EndWorker is always paired with it, even if the
                // cycle throws or is cancelled.
                WorkersSynchronizer.BeginWorker();

                await WorkWithLoggerCycleAsync(ct)
                    .ConfigureAwait(false);

            }
            finally
            {
                WorkersSynchronizer.EndWorker();
            }
        }

        /// <summary>
        /// Выполняет рабочую логику с циклом в логгере.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task WorkWithLoggerCycleAsync(CancellationToken ct)
        {
            bool cycle;

            do
            {
                // Reset each pass so the flag from a previous pass cannot suppress this pass's
                // log.
                EmptyLog = false;

                cycle = await WorkWithLoggerAsync(ct)
                    .ConfigureAwait(false);

                // The delay is applied only between passes that reported remaining work;
                // cancelling the token during the delay throws out of the cycle.
                if (cycle && Context.CycleDelay.HasValue)
                    await Task.Delay(Context.CycleDelay.Value, ct)
                        .ConfigureAwait(false);

            } while (cycle);
        }

        /// <summary>
        /// Вызывается перед внутренней логикой.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        protected virtual async Task BeginWorkAsync(CancellationToken ct)
        {
            // Logger creation is the first step of the hook; overrides must call the base before
            // using Logger.
            CreateSessionLogger();
            Logger.Info($"Выполнение задачи \"{Name}\".");

            await Task.CompletedTask;
        }

        /// <summary>
        /// Выполняет рабочую логику с использованием логгера.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        protected virtual async Task<bool> WorkWithLoggerAsync(CancellationToken ct)
        {
            try
            {
                await BeginWorkAsync(ct).ConfigureAwait(false);
                // True means more data remains and the cycle runs another pass.
                return await InternalWorkAsync(ct).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Failed passes are always saved, even if the work had marked the log as empty.
                EmptyLog = false;
                // Exceptions are caught here so one failing pass ends the cycle with false instead
                // of propagating to the caller.
                Logger.Error($"Ошибка в задаче \"{Name}\".", exception);
            }
            finally
            {
                // Runs on success and failure; SessionLoggerSave follows so this line is part of
                // the saved log.
                Logger.Info($"Задача \"{Name}\" завершена.");
                SessionLoggerSave();
            }

            // Reached only after an exception, which stops the cycle.
            return false;
        }
    }
}
