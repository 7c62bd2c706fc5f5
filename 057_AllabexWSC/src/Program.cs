/*
 * Reads the log folder from the arguments first, sets up Serilog with console output and a rolling
 * file, then parses the wsc verb and runs the requested start, stop or restart. Exceptions from
 * the run are logged as fatal and not rethrown. An "End." entry is written from either the
 * process-exit handler or the finally block of Main, and then the logger is flushed and closed.
 */
using System;
using System.IO;
using Allabex.WSC.CommandLine;
using Allabex.WSC.CommandLine.Options;
using Allabex.WSC.WinSrv;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace Allabex.WSC;

internal static class Program
{
    private static void Main(string[] args)
    {
        // Runs before ConfigureLogger because the file sink's folder comes from the arguments.
        var logPath = CommandLineHelper.GetLogPath(args);
        ConfigureLogger(logPath);

        try
        {
            Run(args);
        }
        catch (Exception exception)
        {
            // Catches anything thrown while parsing or controlling the service, including
            // ArgumentNullException and Win32Exception from the helpers, and logs it with its
            // stack trace.
            Log.Fatal(exception, "Error.");
        }
        finally
        {
            // "End." is logged here, while the logger is open; after CloseAndFlush the exit handler
            // would write to the silent logger.
            AppDomain.CurrentDomain.ProcessExit -= OnProcessExit;
            OnProcessExit(AppDomain.CurrentDomain, EventArgs.Empty);
            // Flushes and disposes the sinks so that buffered file writes reach the disk before
            // the process ends.
            Log.CloseAndFlush();
        }
    }

    private static void Run(string[] args)
    {
        // Logs "End." if the process exits during the run; otherwise Main's finally logs it, also
        // after a fatal error.
        AppDomain.CurrentDomain.ProcessExit += OnProcessExit;

        var actionDict = new OptionsActionDict();
        // This is the only handler, so wsc is the only verb the parser accepts.
        actionDict.Add<WscOptions>(WscAction);

        // A failed parse returns false, which is ignored, so control goes straight back to the
        // finally block in Main.
        CommandLineHelper.ParseAndAction(args, actionDict);
    }

    private static void OnProcessExit(object sender, EventArgs e)
    {
        Log.Information("End.");
    }

    #region Logger

    private static void ConfigureLogger(string logPath)
    {
        // Enrich.FromLogContext lets the {Scope} field in the file template take its value from
        // LogContext when one is pushed there.
        var loggerConfiguration = new LoggerConfiguration()
            .Enrich.FromLogContext()
            .WriteTo.Console(
                outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .WriteTo.AddWriteToFile(logPath);

        Log.Logger = loggerConfiguration.CreateLogger();
    }

    /// <summary>
    /// A null or blank folder, such as the one a failed GetLogPath parse gives, falls back to the
    /// executable's base directory; the file name is always AllabexWSC.log. Files roll over when
    /// the sink's size limit is reached, and the 31 newest are kept.
    /// </summary>
    private static LoggerConfiguration AddWriteToFile(this LoggerSinkConfiguration loggerConfiguration, string logPath)
    {
        if (string.IsNullOrWhiteSpace(logPath))
            logPath = AppDomain.CurrentDomain.BaseDirectory;

        return loggerConfiguration.File(
            path: Path.Combine(logPath, "AllabexWSC.log"),
            outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Scope} {Message:lj}{NewLine}{Exception}",
            rollOnFileSizeLimit: true,
            retainedFileCountLimit: 31);
    }

    #endregion

    private static void WscAction(WscOptions options)
    {
        // An empty or whitespace -n value passes the parser's Required check, so it is caught
        // here; it is only logged and does not throw.
        if (string.IsNullOrWhiteSpace(options.ServiceName))
        {
            Log.Information("Service name empty.");
            return;
        }

        // A value outside the three cases does nothing.
        switch (options.ServiceAction)
        {
            case ServiceAction.Start:
                StartService(options);
                break;

            case ServiceAction.Stop:
                StopService(options);
                break;

            case ServiceAction.Restart:
                RestartService(options);
                break;
        }
    }

    /// <summary>
    /// Retries the start until the service runs or --at minutes have passed, sleeping --st minutes
    /// between attempts.
    /// </summary>
    private static void StartService(WscOptions options)
    {
        WinServiceHelper.StartService(options.ServiceName, options.NextStatusTimeout, options.AttemptsTimeout,
            options.SleepTimeout);
    }

    /// <summary>
    /// Stops the service once, then waits up to --pet seconds for its hosting process if the
    /// service is still running or stopping.
    /// </summary>
    private static void StopService(WscOptions options)
    {
        WinServiceHelper.StopService(options.ServiceName, options.NextStatusTimeout, options.ProcessExitTimeout);
    }

    /// <summary>
    /// Runs one stop and then the retrying start, with the same timeouts as the separate actions.
    /// </summary>
    private static void RestartService(WscOptions options)
    {
        WinServiceHelper.RestartService(options.ServiceName, options.NextStatusTimeout, options.ProcessExitTimeout,
            options.AttemptsTimeout, options.SleepTimeout);
    }
}
