/*
 * Runs one scheduled job for a subclass. WorkAsync returns at once if shutdown has begun;
 * otherwise it registers with WorkersSynchronizer and repeats passes while InternalWorkAsync
 * returns true, pausing for Context.CycleDelay between passes. Each pass makes a new session
 * logger, logs the start and the end, and saves the log. An exception is logged and ends the loop.
 * After the loop a full garbage collection runs.
 */
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.Utilities;

namespace Allabex.SMEV.Service2.SmevWorkers;

public abstract class Worker<TWorkerDeps, TWorkerContext>
    : IWorker
    where TWorkerDeps : WorkerDeps
    where TWorkerContext : WorkerContext
{

    /// <summary>
    /// Имя рабочей задачи/процесса
    /// </summary>
    protected abstract string Name { get; }

    /// <summary>
    /// Внутренняя часть выполнения рабочей задачи/процесса
    /// </summary>
    protected abstract Task<bool> InternalWorkAsync(CancellationToken ct);

    protected SessionLogger Logger { get; private set; }

    protected bool EmptyLog { get; set; }

    protected readonly TWorkerDeps Deps;

    protected readonly TWorkerContext Context;

    protected Worker(TWorkerDeps deps, TWorkerContext context)
    {
        Deps = deps;
        Context = context;
    }

    public string Id => GetId();

    protected virtual string GetId()
    {
        var keys = GetIdKeys();
        var parts = keys.Select(pair => $"{pair.Key}: {pair.Value}");
        string result = string.Join(", ", parts);
        return result;
    }

    /// <summary>
    /// Context keys that repeat "Name" or each other throw, since Dictionary.Add rejects
    /// duplicates; e.g. Name "X" plus a context key Db = main gives the Id "Name: X, Db: main".
    /// </summary>
    protected virtual Dictionary<string, object> GetIdKeys()
    {
        var keys = new Dictionary<string, object>
        {
            { nameof(Name), Name }
        };
        Context.GetIdKeys()
            .ForEach(pair => keys.Add(pair.Key, pair.Value));
        return keys;
    }

    protected virtual string GetLogStorePath()
    {
        return Context.LogStorePath;
    }

    protected virtual void CreateSessionLogger()
    {
        string logStorePath = GetLogStorePath();
        string tempStorePath = Deps.SmevServicePath.ApplicationTempPath;
        Logger = Deps.SessionLoggerFactory(logStorePath, tempStorePath);
        Logger.SaveType = Context.LogSaveType;
    }

    protected virtual void SessionLoggerSave()
    {
        try
        {
            // A pass that set EmptyLog is saved only when the context asks for empty logs; the
            // temp folder is deleted in every case, including when saving throws.
            if (EmptyLog && !Context.LogEmptyLog)
                return;

            Logger.SaveIfEnable(false);
        }
        finally
        {
            PathHelper.DeleteDirectory(Logger.TempPath);
        }
    }

    public virtual async Task WorkAsync(CancellationToken ct)
    {
        await WorkWithSyncAsync(ct)
            .ConfigureAwait(false);

        GCCollect();
    }

    private static void GCCollect()
    {
        // The second collection reclaims objects freed by the finalizers that ran in between.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
    }

    private async Task WorkWithSyncAsync(CancellationToken ct)
    {
        // Checked before BeginWorker, so no count is added once shutdown has begun; EndWorker in
        // the finally block keeps the count balanced when the work throws.
        if (WorkersSynchronizer.IsShutdown)
            return;

        try
        {
            WorkersSynchronizer.BeginWorker();
            await WorkWithLoggerCycleAsync(ct)
                .ConfigureAwait(false);
        }
        finally
        {
            WorkersSynchronizer.EndWorker();
        }
    }

    private async Task WorkWithLoggerCycleAsync(CancellationToken ct)
    {
        bool cycle;
        do
        {
            // Reset on each pass so a flag from the previous pass does not suppress this pass's
            // log.
            EmptyLog = false;
            cycle = await WorkWithLoggerAsync(ct)
                .ConfigureAwait(false);

            if (cycle && Context.CycleDelay.HasValue)
                await Task.Delay(Context.CycleDelay.Value, ct)
                    .ConfigureAwait(false);
        }
        while (cycle);
    }

    protected virtual async Task BeginWorkAsync(CancellationToken ct)
    {
        CreateSessionLogger();
        Logger.Info("Выполнение задачи \"" + Name + "\".");

        await Task.CompletedTask;
    }

    protected virtual async Task<bool> WorkWithLoggerAsync(CancellationToken ct)
    {
        try
        {
            await BeginWorkAsync(ct)
                .ConfigureAwait(false);

            return await InternalWorkAsync(ct)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // A failed pass always keeps its log, whatever the subclass flagged, and falls through
            // to return false, which ends the cycle.
            EmptyLog = false;
            Logger.Error("Ошибка в задаче \"" + Name + "\".", ex);
        }
        finally
        {
            Logger.Info("Задача \"" + Name + "\" завершена.");
            SessionLoggerSave();
        }
        return false;
    }

}
