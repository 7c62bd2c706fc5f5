/*
 * Finds where Serilog writes its logs by reading private fields of Serilog types through
 * reflection, and turns each recognized file or SQLite sink into a BaseLogProvider.
 * InitializeConfigurations walks a LoggerConfiguration's sink list, sending sinks that wrap a
 * whole logger through ExtractFromLogger, and adds the results to a list that GetConfigurations
 * copies out. Extract and ExtractFromLogger start from a built logger instead, unwrapping parent
 * loggers and one filtering sink to reach the child sink array. GetSinkConfiguration classifies
 * each sink by its runtime type's full name, and unmatched types give null or throw when
 * ThrowOnUnknownSinkType is set.
 */
using System.Security.Cryptography;
using System.Data.SQLite;
using Allabex.Logging.Providers;
using Serilog;
using Serilog.Core;
using System.Reflection;

namespace Allabex.Logging.Parsers
{
    public class SerilogConfigurationExtractor
    {
        /// <summary>
        /// Only ever added to, so calling InitializeConfigurations twice with the same
        /// configuration adds duplicate entries.
        /// </summary>
        private readonly List<BaseLogProvider> m_resolvedConfigurations = new List<BaseLogProvider>();

        #region static
        /// <summary>
        /// These are compared with sink.GetType().FullName, so a type under any other full name
        /// falls to the unknown-sink branch.
        /// </summary>
        private const string ROLLING_FILE_SINK_CLASS_NAME = "Serilog.Sinks.File.RollingFileSink";
        private const string FILE_SINK_CLASS_NAME = "Serilog.Sinks.File.FileSink";
        private const string SHARED_FILE_SINK_CLASS_NAME = "Serilog.Sinks.File.SharedFileSink";
        private const string FILTERING_SINK_CLASS_NAME = "Serilog.Core.Sinks.FilteringSink";
        private const string SERILOG_LOGGER_CLASS_NAME = "Serilog.Extensions.Logging.SerilogLogger";
        private const string SQLITE_SINK_CLASS_NAME = "Serilog.Sinks.SQLite.SQLiteSink";
        private const string FORWARDING_SINK_CLASS_NAME = "Serilog.Core.Sinks.OptionalInterfaceForwardingSink";

        internal bool ThrowOnUnknownSinkType { get; init; }

        /// <summary>
        /// Static, so it serializes InitializeConfigurations across all instances; Extract and
        /// GetConfigurations do not take it.
        /// </summary>
        private static readonly SemaphoreSlim s_semaphore = new(1, 1);
        #endregion

        public void InitializeConfigurations(LoggerConfiguration loggerConfiguration)
        {
            s_semaphore.Wait();
            try
            {
                // If the field is absent or is not a List<ILogEventSink>, the cast yields null and
                // the method returns without adding anything.
                List<ILogEventSink>? sinks = GetPrivateFieldValue<List<ILogEventSink>>(loggerConfiguration, "_logEventSinks");

                if (sinks == null)
                {
                    return;
                }

                foreach (var sinkCandidate in sinks)
                {
                    // A sink with a private _logger field wraps a whole logger, so that logger's
                    // own sinks are extracted instead of classifying the wrapper.
                    ILogger? coreLogger = GetPrivateFieldValue<ILogger>(sinkCandidate, "_logger");

                    if (coreLogger != null)
                    {
                        this.m_resolvedConfigurations.AddRange(this.ExtractFromLogger(coreLogger));
                        continue;
                    }

                    BaseLogProvider? resolvedConfiguration = this.GetSinkConfiguration(sinkCandidate);

                    if (resolvedConfiguration != null)
                    {
                        this.m_resolvedConfigurations.Add(resolvedConfiguration);
                    }
                }
            }
            finally
            {
                s_semaphore.Release();
            }
        }

        public List<BaseLogProvider> GetConfigurations()
        {
            // Callers get a copy of the list, but the provider objects in it are shared.
            return this.m_resolvedConfigurations.ToList();
        }

        public List<BaseLogProvider> Extract(Microsoft.Extensions.Logging.ILogger logger)
        {
            // Only this logger type is read for a Serilog logger in _logger; null or any other
            // logger gives an empty list.
            if (logger == null || logger.GetType().FullName != SERILOG_LOGGER_CLASS_NAME)
            {
                return new List<BaseLogProvider>();
            }

            // A missing _logger passes null on, and ExtractFromLogger then finds no sink and
            // returns an empty list.
            return ExtractFromLogger(GetPrivateFieldValue<ILogger>(logger, "_logger"));
        }

        public List<BaseLogProvider> ExtractFromLogger(ILogger logger)
        {
            List<BaseLogProvider> providers = new List<BaseLogProvider>();

            var sink = this.GetPrivateFieldValue<ILogEventSink>(logger, "_sink");

            // A logger made by ForContext (as Serilog.Extensions.Logging's loggers are) writes to
            // its parent logger.
            while (sink is Logger)
            {
                sink = this.GetPrivateFieldValue<ILogEventSink>(sink, "_sink");
            }

            if (sink == null)
            {
                return providers;
            }

            // Only one filtering layer is unwrapped, and sink may be null afterwards, which the
            // null-conditional below handles.
            if (sink.GetType().FullName == FILTERING_SINK_CLASS_NAME)
            {
                sink = this.GetPrivateFieldValue<ILogEventSink>(sink, "_sink");
            }

            // If the reached sink has no private _sinks field holding an ILogEventSink[], the list
            // stays empty, even when that sink is itself a file sink.
            FieldInfo? sinksFieldInfo = sink?.GetType().GetField("_sinks", BindingFlags.Instance | BindingFlags.NonPublic);

            ILogEventSink[]? sinks = sinksFieldInfo?.GetValue(sink) as ILogEventSink[];

            if (sinks != null)
            {
                // OfType drops the nulls returned for unrecognized sinks.
                providers.AddRange(sinks.Select(GetSinkConfiguration).OfType<BaseLogProvider>());
            }

            return providers;
        }

        private BaseLogProvider? GetSinkConfiguration(ILogEventSink sink)
        {
            // A sink given its own minimum level (restrictedToMinimumLevel) is kept behind Serilog's forwarding sink.
            if (sink.GetType().FullName == FORWARDING_SINK_CLASS_NAME)
                sink = this.GetPrivateFieldValue<ILogEventSink>(sink, "_receiver") ?? sink;

            string sinkClassFullName = sink.GetType().FullName;

            switch (sinkClassFullName)
            {
                case ROLLING_FILE_SINK_CLASS_NAME:
                    return this.GetRollingFileSinkInfo(sink);
                case FILE_SINK_CLASS_NAME:
                    return this.GetFileSinkInfo(sink);
                case SHARED_FILE_SINK_CLASS_NAME:
                    return this.GetSharedFileSinkInfo(sink);
                case SQLITE_SINK_CLASS_NAME:
                    return this.GetSqliteSinkInfo(sink);
                default:
                    // Without this option, unknown sinks are skipped silently.
                    if (this.ThrowOnUnknownSinkType)
                    {
                        throw new Exception("Unknown sink type: " + sinkClassFullName);
                    }
                    break;
            }

            return null;
        }

        private BaseLogProvider GetRollingFileSinkInfo(ILogEventSink sink)
        {
            // The rolling sink keeps its paths on a roller object; its directory and pattern are
            // read as properties, with empty strings when absent.
            object? roller = this.GetPrivateFieldValue<object?>(sink, "_roller");

            string logFileDirectory = GetPropertyValue<string?>(roller, "LogFileDirectory") ?? string.Empty;
            string directorySearchPattern = GetPropertyValue<string?>(roller, "DirectorySearchPattern") ?? string.Empty;

            return new FileLogProvider
            {
                BasePath = logFileDirectory,
                DirectorySearchPattern = directorySearchPattern
            };
        }

        private BaseLogProvider GetSqliteSinkInfo(ILogEventSink sink)
        {
            // These stay null when the fields are absent, unlike the file sinks, which fall back
            // to empty strings.
            string? databasePath = this.GetPrivateFieldValue<string?>(sink, "_databasePath");
            string? tableName = this.GetPrivateFieldValue<string?>(sink, "_tableName");

            return new SqLiteLogProvider
            {
                DatabasePath = databasePath,
                TableName = tableName
            };
        }

        private BaseLogProvider GetFileSinkInfo(ILogEventSink sink)
        {
            // The open stream's Name gives the file path; a missing field, or a value that is not
            // a FileStream, leaves BasePath empty.
            var underlyingStream = this.GetPrivateFieldValue<FileStream?>(sink, "_underlyingStream");

            return new FileLogProvider
            {
                BasePath = underlyingStream?.Name ?? string.Empty,
            };
        }

        private BaseLogProvider GetSharedFileSinkInfo(ILogEventSink sink)
        {
            var underlyingStream = this.GetPrivateFieldValue<FileStream?>(sink, "_underlyingStream");

            return new FileLogProvider
            {
                BasePath = underlyingStream?.Name ?? string.Empty
            };
        }

        /// <summary>
        /// Searches only fields declared on the runtime type, so a private field declared on a base
        /// type is not found; returns null for a null instance, a missing field or a value that is
        /// not a T.
        /// </summary>
        private T? GetPrivateFieldValue<T>(
            object? instance,
            string fieldName,
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic)
            where T : class
        {
            FieldInfo? fieldInfo = instance?.GetType().GetField(fieldName, flags);
            return fieldInfo?.GetValue(instance) as T;
        }

        /// <summary>
        /// Works like GetPrivateFieldValue but on properties, searching public and non-public ones.
        /// </summary>
        private T? GetPropertyValue<T>(
            object? instance,
            string fieldName,
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            where T : class
        {
            var fieldInfo = instance?.GetType().GetProperty(fieldName, flags);
            return fieldInfo?.GetValue(instance) as T;
        }
    }
}
