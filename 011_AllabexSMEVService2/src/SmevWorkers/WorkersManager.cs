/*
 * Turns service settings into timer actions registered with TimerActionManager; each action, when
 * it fires, builds a fresh worker through the factory given to SetDeps and runs it. Each enabled
 * SMEV3 entry yields request and response workers for every enabled environment and role, plus one
 * status worker per environment. Separately, each entry may yield an input message processing
 * worker, and the maintenance settings may add a terminate worker. SetDeps must run before any
 * timer fires, followed by InitBySettings and RunWorkers. StopWorkers disables the timers and
 * raises the shutdown flag, and WaitWorkers then blocks until started workers end or the time runs
 * out.
 */
using Allabex.Core.Logging;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Configuration;
using Allabex.SMEV.Service2.SmevWorkers.MaintenanceService;
using Allabex.SMEV.Service2.SmevWorkers.Smev3;
using Allabex.SMEV.Service2.TimerAction;
using Allabex.SMEV.Utils;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Tools;
using Allabex.SMEV.Utils.Web;
using System.Diagnostics;

namespace Allabex.SMEV.Service2.SmevWorkers;

/// <summary>
/// Привязывающий класс для простроения
/// связи менеджера таймера TimerActionManager
/// с рабочими процессами (классами) IWorker
/// </summary>
public static class WorkersManager
{

    /// <summary>
    /// Минимально возможный интервал для выполнения процесса, в секундах
    /// </summary>
    public const int MIN_INTERVAL_SECONDS = 1;

    /// <summary>
    /// Null until SetDeps is called; CreateWorker reads it on every tick rather than at setup.
    /// </summary>
    private static WorkerFactory s_workerFactory;

    /// <summary>
    /// Инициализировать рабочие процессы по их настройкам
    /// </summary>
    /// <param name="settings">Настройки рабочих процессов</param>
    public static void InitBySettings(SmevServiceSettings settings)
    {
        // Maintenance keys are added to the timer manager before the SMEV3 ones.
        InitMaintenanceService(settings.MaintenanceServiceSettings);
        InitSmev3(settings.Smev3Settings);
    }

    #region SMEV3 workers

    private static void InitSmev3(IEnumerable<Smev3Settings> collection)
    {
        // Disabled entries get nothing, not even the processing worker.
        foreach (var nastr in collection.Where(nastr => nastr.Enabled))
        {
            // Exchange timers need at least one environment and at least one role; without them
            // the entry can still run input processing below.
            if (
                (nastr.TestEnv || nastr.ProdEnv) && 
                (nastr.ConsumerEnabled || nastr.ProviderEnabled)
            ) {
                InitSmev3(nastr);
            }            

            InitInputMessageProcessing(nastr);

        }
    }

    private static void InitSmev3(Smev3Settings settings)
    {
        var actionKeys = GetSmev3Actions(settings);

        TimerActionManager.Add(actionKeys);
    }

    private static List<TimerActionKey> GetSmev3Actions(Smev3Settings settings)
    {
        List<TimerActionKey> actionKeys = new();

        // With TestEnv and ProdEnv both on and only the consumer role, Test and Prod each give
        // SendRequest, GetResponse and GetStatus keys.
        foreach (var smev3Mode in EnumExtension.GetValues<Smev3Mode>())
        {
            // Development and ProductionProxy never get timer actions: the settings have no switch
            // for them, and ProductionProxy uses the production addresses ProdEnv already serves.
            if (smev3Mode == Smev3Mode.Development || smev3Mode == Smev3Mode.ProductionProxy)
                // Разработка не поддерживается
                continue;

            // Если настройки не все не активны
            if (smev3Mode == Smev3Mode.Test && !settings.TestEnv) continue;
            if (smev3Mode == Smev3Mode.Prod && !settings.ProdEnv) continue;
            
            var actionKey = GetSmev3Actions(settings, smev3Mode);
            actionKeys.AddRange(actionKey);
        }

        return actionKeys;
    }

    private static IEnumerable<TimerActionKey> GetSmev3Actions(Smev3Settings settings, Smev3Mode smev3Mode)
    {
        List<TimerActionKey> actionKeys = new();

        foreach (var smev3Role in EnumExtension.GetValues<Smev3Role>())
        {
            // Если настройки не все не активны
            if (smev3Role == Smev3Role.Consumer && !settings.ConsumerEnabled) continue;
            if (smev3Role == Smev3Role.Provider && !settings.ProviderEnabled) continue;

            var actionKey = GetSmev3Actions(settings, smev3Mode, smev3Role);
            actionKeys.AddRange(actionKey);
        }            


        // The status worker is added once per environment, whatever roles are on, at the shorter
        // of the two intervals: ConsumerInterval 30 and ProviderInterval 10 give 10 seconds even
        // when only the consumer role is enabled.
        var interval = Math.Min(settings.ConsumerInterval, settings.ProviderInterval);
        var actionKeyGetStatus = 
            CreateSmev3Action<GetStatusWorker>(Smev3WorkerType.GetStatus, settings, smev3Mode, interval);
        actionKeys.Add(actionKeyGetStatus);

        return actionKeys;
    }

    private static List<TimerActionKey> GetSmev3Actions(Smev3Settings settings, Smev3Mode smev3Mode, Smev3Role smev3Role)
    {
        List<TimerActionKey> result = new();

        // Each role adds a pair of workers that share that role's interval.
        switch (smev3Role)
        {
            case Smev3Role.Consumer:
                {
                    TimerActionKey actionKeySendRequest =
                        CreateSmev3Action<SendRequestWorker>(Smev3WorkerType.SendRequest, settings, smev3Mode, settings.ConsumerInterval);
                    result.Add(actionKeySendRequest);

                    actionKeySendRequest =
                        CreateSmev3Action<GetResponseWorker>(Smev3WorkerType.GetResponse, settings, smev3Mode, settings.ConsumerInterval);
                    result.Add(actionKeySendRequest);
                }
                break;

            case Smev3Role.Provider:
                {
                    TimerActionKey actionKeySendRequest =
                        CreateSmev3Action<GetRequestWorker>(Smev3WorkerType.GetRequest, settings, smev3Mode, settings.ProviderInterval);
                    result.Add(actionKeySendRequest);

                    actionKeySendRequest =
                        CreateSmev3Action<SendResponseWorker>(Smev3WorkerType.SendResponse, settings, smev3Mode, settings.ProviderInterval);
                    result.Add(actionKeySendRequest);
                }
                break;

            default:
                // Smev3Role has only the two values handled above, so a new role value needs its
                // own case here or setup throws.
                throw new Exception($"Некорректное значение \"{smev3Role}\".");
        }
        
        return result;
    }

    /// <summary>
    /// Each call builds its own context object, so no two timer keys share one; the interval is in
    /// seconds.
    /// </summary>
    private static TimerActionKey CreateSmev3Action<TWorker>(Smev3WorkerType workerType, Smev3Settings settings, Smev3Mode smev3Mode, double interval)
        where TWorker : ISmev3Worker
    {
        var logSaveType = GetLogSaveType(settings.LogSaveMode);

        // Acknowledgement flags reach only GetResponse contexts; every other worker gets both as
        // false.
        bool ackAllResponses = false;
        bool ackUnknownResponses = false;
        if (workerType == Smev3WorkerType.GetResponse)
        {
            ackAllResponses = settings.AckAllResponses;
            ackUnknownResponses = settings.AckUnknownResponses;
        }

        var workerContext = CreateSmev3Context(
            settings.LogEmptyLog,
            logSaveType,
            settings.DbConnectionStringName,
            smev3Mode,
            settings.NodeId,
            settings.CycleDelay,
            settings.FtpLoggingEnabled,
            settings.FtpPasvIPFixEnabled,
            ackAllResponses,
            ackUnknownResponses,
            settings.Proxy
        );

        var actionKeySendRequest = CreateWorkerActionKey<TWorker>(workerContext, interval);

        // Logged once at setup, not on each run.
        LogCreateSmev3Worker(typeof(TWorker), settings.DbConnectionStringName, settings.NodeId);

        return actionKeySendRequest;
    }

    private static void LogCreateSmev3Worker(Type workerType, string dbConnectionStringName, string nodeId)
    {
        // Connection settings are looked up only to name the server and database in the log line,
        // e.g. "CreateSmev3Worker: GetStatusWorker, DbConnectionStringName: main, Server: ...,
        // Database: ...", with NodeId appended only when it is non-empty.
        var connectionSettings = DbConnectionHelper.GetConnectionSettings(dbConnectionStringName);

        List<string> parts = new()
        {
            "CreateSmev3Worker: " + workerType.Name,
            "DbConnectionStringName: " + dbConnectionStringName,
            "Server: " + connectionSettings.Server,
            "Database: " + connectionSettings.DataBase
        };
        if(!string.IsNullOrEmpty(nodeId))
        {
            parts.Add("NodeId: " + nodeId);
        }

        string message = string.Join(", ", parts);

        Loggers.Main.Info(message);
    }

    private static SessionLoggerSaveType GetLogSaveType(int mode)
    {
        return Enum.TryParse(mode.ToString(), out SessionLoggerSaveType logSaveType)
            ? logSaveType
            : SessionLoggerSaveType.Error;
    }

    private static Smev3WorkerContext CreateSmev3Context(bool logEmptyLog, SessionLoggerSaveType logSaveType, string dbConnectionStringName, Smev3Mode smev3Mode, string nodeId, int cycleDelay, bool ftpLoggingEnabled, bool ftpPasvIPFixEnabled, bool ackAllMessages, bool ackUnknownMessages, ProxySettings? proxySettings)
    {
        SmevClientProxySettings smevProxy = GetClientProxySettings(proxySettings);

        var workerContext = new Smev3WorkerContext(
            Loggers.LogDirectory,
            dbConnectionStringName,
            smev3Mode,
            nodeId,
            ftpLoggingEnabled,
            ftpPasvIPFixEnabled,
            ackAllMessages,
            ackUnknownMessages,
            smevProxy)
        {
            LogEmptyLog = logEmptyLog,
            LogSaveType = logSaveType
        };

        // A zero or negative value leaves CycleDelay unset, so Worker repeats passes with no
        // pause; 5 becomes a five-second TimeSpan.
        if (cycleDelay > 0)
            workerContext.CycleDelay = new TimeSpan(0, 0, cycleDelay);

        return workerContext;
    }

    private static SmevClientProxySettings GetClientProxySettings(ProxySettings? proxySettings)
    {
        // A proxy is used only when it is enabled, has a non-blank host and has a positive port;
        // Enabled with Port 0, for example, gives the no-proxy settings.
        if (!(proxySettings?.Enabled == true && !string.IsNullOrWhiteSpace(proxySettings.Host) && proxySettings.Port > 0))
            return SmevProxySettingsProvider.GetNoProxy();

        var smevProxySettings = new SmevProxySettings
        {
            UseProxy = true,
            UseDefaultProxy = proxySettings.UseDefaultProxy,
            Server = proxySettings.Host,
            Port = proxySettings.Port,
            UseDefaultCredentials = proxySettings.UseDefaultCredentials,
            Login = proxySettings.Login,
            Password = proxySettings.Password
        };

        var result = SmevProxySettingsProvider.GetProxy(smevProxySettings);
        return result;
    }

    #endregion

    #region Input message processing Workers

    private static void InitInputMessageProcessing(Smev3Settings element)
    {
        // Runs for every enabled entry, independent of the environment and role switches checked
        // by InitSmev3.
        if (!element.ProcessingEnabled)
            return;

        var logSaveType = GetLogSaveType(element.LogSaveMode);

        var contexts = GetInputMessageProcessingContexts(element.DbConnectionStringName, logSaveType);
        // ProcessingInterval is in seconds and goes through the same one-second floor as the other
        // workers.
        var keys = GetInputMessageProcessingActions(contexts, element.ProcessingInterval);
        TimerActionManager.Add(keys);
    }

    private static IEnumerable<DbWorkerContext> GetInputMessageProcessingContexts(string dbConnectionStringName, SessionLoggerSaveType logSaveType)
    {
        List<InputMessageProcessingContext> result = new ();

        // Exactly one context is built per entry, so each entry gets one processing worker.
        InputMessageProcessingContext context = new(Loggers.LogDirectory, dbConnectionStringName, null)
        {
            LogSaveType = logSaveType,
        };

        result.Add(context);

        return result;
    }

    private static IEnumerable<TimerActionKey> GetInputMessageProcessingActions(IEnumerable<DbWorkerContext> contexts, double propcessingInterval)
    {
        List<TimerActionKey> result = new();

        foreach (DbWorkerContext context in contexts)
        {
            var actionKey = CreateWorkerActionKey<InputMessageProcessingWorker>(context, propcessingInterval);

            // Passing a null node id leaves the NodeId part out of the log line.
            LogCreateSmev3Worker(typeof(InputMessageProcessingWorker), context.DbConnectionStringName, null);

            result.Add(actionKey);
        }

        return result;
    }

    #endregion

    #region Maintenance service Workers

    private static void InitMaintenanceService(MaintenanceServiceSettings settings)
    {
        InitTerminate(settings.TerminateInterval, settings.EnableLogging, settings.DotnetPath);
    }

    private static void InitTerminate(int? terminateIntervalMin, bool enableLogging, string dotnetPath)
    {
        // Null, zero or negative minutes mean no terminate worker is scheduled.
        if (!(terminateIntervalMin.HasValue && terminateIntervalMin.Value > 0))
            return;

        var context = new TerminateWorkerContext(Loggers.LogDirectory, enableLogging, dotnetPath);

        // Converts minutes to seconds: 15 becomes 900, and CreateWorkerActionKey turns that into
        // 900000 ms.
        var interval = terminateIntervalMin.Value * 60;

        var actionKeyTerminate = CreateWorkerActionKey<TerminateWorker>(context, interval);

        TimerActionManager.Add(actionKeyTerminate);
    }

    #endregion

    #region General functions

    private static TimerActionKey CreateWorkerActionKey<TWorker>(WorkerContext context, double intervalSeconds)
        where TWorker : IWorker
    {
        // Intervals under one second are raised to one: 0.5 gives 1000 ms, and 30 gives 30000 ms.
        if (intervalSeconds < MIN_INTERVAL_SECONDS)
        {
            intervalSeconds = MIN_INTERVAL_SECONDS;
        }

        double interval = intervalSeconds * 1000;

        var keyText = $"Type: {typeof(TWorker).Name}, {context.GetId()}";

        return new TimerActionKey(keyText, WorkerActionAsync, interval);

        // Captures the type and the context. Every tick builds a new worker, so worker fields
        // never carry over between runs, while all runs of one key share the same context object.
        async Task WorkerActionAsync() 
            => await WorkerActionInitiatorAsync(typeof(TWorker), context).ConfigureAwait(false);
    }

    private static async Task WorkerActionInitiatorAsync(Type workerType, WorkerContext context)
    {
        var worker = CreateWorker(workerType, context);
        // Because of CancellationToken.None, a running worker, including its cycle delay, is not
        // cancelled from here; stopping relies on the shutdown flag that is checked when a worker
        // starts.
        await worker.WorkAsync(CancellationToken.None)
            .ConfigureAwait(false);
    }

    private static IWorker CreateWorker(Type workerType, WorkerContext context)
    {
        return s_workerFactory(workerType, context);
    }

    public static void RunWorkers()
    {
        TimerActionManager.EnabledAll(true);
        TimerActionManager.BeginInvokeAll();
    }

    public static void StopWorkers()
    {
        // Stats are logged first, then the timers are disabled, then the flag is set, so ticks
        // still arriving skip their work. A worker already inside its pass loop keeps going until
        // InternalWorkAsync returns false or throws.
        LogProcessStats();
        TimerActionManager.EnabledAll(false);
        WorkersSynchronizer.BeginShutdown();
    }

    private static void LogProcessStats()
    {
        using var process = Process.GetCurrentProcess();

        string stats = $@"
Base priority   : {process.BasePriority}
Priority class  : {process.PriorityClass}

Start time                  : {process.StartTime}
User processor time         : {process.UserProcessorTime}
Privileged processor time   : {process.PrivilegedProcessorTime}
Total processor time        : {process.TotalProcessorTime}

Physical memory usage       : {InfoSizeTools.FormatSize(process.WorkingSet64)}
Paged system memory size    : {InfoSizeTools.FormatSize(process.PagedSystemMemorySize64)}
Paged memory size           : {InfoSizeTools.FormatSize(process.PagedMemorySize64)}
Nonpaged system memory size : {InfoSizeTools.FormatSize(process.NonpagedSystemMemorySize64)}

Peak physical memory usage  : {InfoSizeTools.FormatSize(process.PeakWorkingSet64)}
Peak paged memory usage     : {InfoSizeTools.FormatSize(process.PeakPagedMemorySize64)}
Peak virtual memory usage   : {InfoSizeTools.FormatSize(process.PeakVirtualMemorySize64)}";

        Loggers.Main.Info(stats);
    }

    /// <summary>
    /// Becomes true once StopWorkers has run; WorkersSynchronizer only ever sets the flag to true.
    /// </summary>
    public static bool IsStopping => WorkersSynchronizer.IsShutdown;

    public static WaitInfo WaitWorkers(TimeSpan waitTime)
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        // Returns true at once when no worker has ever started, since the count begins at zero;
        // WaitTime is the measured time, which can be shorter than waitTime.
        var waited = WorkersSynchronizer.WaitWorker(waitTime);
        stopwatch.Stop();
        return new WaitInfo()
        {
            Waited = waited,
            WaitTime = stopwatch.Elapsed
        };
    }

    public static void SetDeps(WorkerFactory workerFactory)
    {
        // Must be called before the first timer tick, since CreateWorker invokes whatever delegate
        // is stored here.
        s_workerFactory = workerFactory;
    }

    #endregion

    /// <summary>
    /// Only decides which contexts get the acknowledgement flags; the worker class itself comes
    /// from the generic argument to CreateSmev3Action.
    /// </summary>
    private enum Smev3WorkerType
    {
        SendRequest,
        GetResponse,
        GetRequest,
        SendResponse,
        GetStatus,
    }

    /// <summary>
    /// The enumeration order puts consumer keys before provider keys within each environment.
    /// </summary>
    private enum Smev3Role
    {
        Consumer,
        Provider
    }

}
