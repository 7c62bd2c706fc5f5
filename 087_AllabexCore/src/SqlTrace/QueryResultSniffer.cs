/*
 * Records the database commands of registered traces by hooking the before and after events of
 * DbAccess in the constructor. A command counts only when its connection settings carry a sniff
 * mode and a trace is registered under the same client id and database. Before it runs, a numbered
 * record with its text, target and parameters is kept against the command object. After it runs,
 * that record is taken back, given its end time, error and, if the trace's mode asks, the data
 * set, then queued on the trace, and QuerySniffed is raised. TakeQueries drains that queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading;
using Allabex.Core.Data.SqlTrace;
using Allabex.DbClient;

namespace Allabex.Core.SqlTrace
{
    /// <summary>
    /// The SQL trace of the process: follows the commands of <see cref="DbAccess"/> and records those of the traces
    /// registered (by client and database) whose connection settings carry a trace mode; the results of a command are
    /// kept when the trace's mode asks for them.
    /// </summary>
    public class QueryResultSniffer : IQueryResultSniffer
    {
        private class Trace
        {
            public SniffMode SniffMode;
            public readonly ConcurrentQueue<SniffedQueryResult> Ended = new ConcurrentQueue<SniffedQueryResult>();
        }

        /// <summary>
        /// Keyed by Key(client id, database) with ordinal, case-sensitive matching, so a settings
        /// database name spelled in another case finds no trace.
        /// </summary>
        private readonly ConcurrentDictionary<string, Trace> m_traces = new ConcurrentDictionary<string, Trace>();
        /// <summary>
        /// Holds the pending record of each running command; the weak table does not keep a command
        /// object alive on its own.
        /// </summary>
        private readonly ConditionalWeakTable<DbCommand, SniffedQueryResult> m_running = new ConditionalWeakTable<DbCommand, SniffedQueryResult>();
        /// <summary>
        /// Shared by all traces; the first recorded command gets number 1.
        /// </summary>
        private int m_queryNumber;

        public QueryResultSniffer()
        {
            DbAccess.BeforeExecuteCommand += OnBeforeExecute;
            DbAccess.AfterExecuteCommand += OnAfterExecute;
        }

        public event EventHandler QuerySniffed;

        public bool IsExistEventsQuerySniffed() => QuerySniffed != null;

        public void ClearQuerySniffed() => QuerySniffed = null;

        public void Register(SqlTraceIdentifier identifier, SniffMode sniffMode)
        {
            // Registering again only changes the mode and keeps the records already queued.
            m_traces.AddOrUpdate(Key(identifier.ClientAppId, identifier.DatabaseName), _ => new Trace { SniffMode = sniffMode }, (_, trace) =>
            {
                trace.SniffMode = sniffMode;
                return trace;
            });
        }

        /// <summary>
        /// Drops the queue; a command still running then finds no trace afterwards and its record
        /// is discarded.
        /// </summary>
        public void Unregister(SqlTraceIdentifier identifier) => m_traces.TryRemove(Key(identifier.ClientAppId, identifier.DatabaseName), out _);

        public SniffMode GetSniffMode(SqlTraceIdentifier identifier) =>
            identifier != null && m_traces.TryGetValue(Key(identifier.ClientAppId, identifier.DatabaseName), out var trace) ? trace.SniffMode : null;

        public IList<SniffedQueryResult> TakeQueries(SqlTraceIdentifier identifier)
        {
            var queries = new List<SniffedQueryResult>();
            // An unknown trace yields an empty list; records ended while draining may land in this
            // call or the next.
            if (m_traces.TryGetValue(Key(identifier.ClientAppId, identifier.DatabaseName), out var trace))
                while (trace.Ended.TryDequeue(out var query))
                    queries.Add(query);
            return queries;
        }

        /// <summary>
        /// For example, a client id and database "Sales" give the 32 hex digits of the id, then
        /// "|Sales".
        /// </summary>
        private static string Key(Guid clientAppId, string database) => clientAppId.ToString("N") + "|" + database;

        /// <summary>
        /// The settings' mode only marks the command as traceable; the registered trace's own mode
        /// decides whether results are kept.
        /// </summary>
        private Trace FindTrace(ConnectionSettings settings) =>
            settings?.SniffMode != null && m_traces.TryGetValue(Key(settings.ClientAppId, settings.DataBase), out var trace) ? trace : null;

        private void OnBeforeExecute(DbCommand command, ConnectionSettings settings)
        {
            if (FindTrace(settings) == null)
                return;
            var query = new SniffedQueryResult
            {
                QueryNumber = Interlocked.Increment(ref m_queryNumber),
                AppName = settings.AppName,
                CommandText = command.CommandText,
                ServerName = settings.Server,
                DataBaseName = settings.DataBase,
                UserName = settings.UserName,
                DataSourceType = settings.DataSourceType,
                BeginUtcTime = DateTime.UtcNow
            };
            foreach (DbParameter parameter in command.Parameters)
                query.ParameterValues[parameter.ParameterName] = parameter.Value == DBNull.Value ? null : parameter.Value;
            // Running the same command object again replaces its earlier pending record.
            m_running.AddOrUpdate(command, query);
        }

        private void OnAfterExecute(DbCommand command, ConnectionSettings settings, DataSet dataSet, Exception exception)
        {
            if (!m_running.TryGetValue(command, out var query))
                return;
            // Removed before the trace check, so a record whose trace is gone does not stay
            // pending.
            m_running.Remove(command);
            var trace = FindTrace(settings);
            if (trace == null)
                return;
            query.EndUtcTime = DateTime.UtcNow;
            query.ErrorMessage = exception?.Message;
            if (trace.SniffMode.WithResults)
                query.ReturnedDataSet = dataSet;
            trace.Ended.Enqueue(query);
            // Raised after enqueueing, so a handler can already take the record, on the thread
            // that ran the command.
            QuerySniffed?.Invoke(this, EventArgs.Empty);
        }
    }
}
