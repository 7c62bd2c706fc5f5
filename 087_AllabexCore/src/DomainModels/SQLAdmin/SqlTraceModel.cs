using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Allabex.Core.Data.SqlTrace;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.SqlTrace;
using Allabex.DbClient;

namespace Allabex.Core.DomainModels.SQLAdmin
{
    /// <summary>
    /// A trace of the SQL commands of one client on the model's database (the identifier says
    /// whose): while it runs, the connections that take its <see cref="SniffMode"/> are traced.
    /// </summary>
    public class SqlTraceModel : BaseModel
    {
        private readonly IQueryResultSniffer m_queryResultSniffer;

        public SqlTraceModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        /// <summary>
        /// A trace whose commands the sniffer of the process records (<see cref="QueryResults"/>).
        /// </summary>
        public SqlTraceModel(BaseModelDeps baseModelDeps, IQueryResultSniffer queryResultSniffer) : base(baseModelDeps)
        {
            m_queryResultSniffer = queryResultSniffer;
        }

        /// <summary>
        /// The commands recorded, by their numbers: those taken by the last <see cref="UpdateTraceAsync"/>, or a
        /// trace given to be saved.
        /// </summary>
        public ConcurrentDictionary<int, SniffedQueryResult> QueryResults { get; set; } = new ConcurrentDictionary<int, SniffedQueryResult>();

        public SqlTraceIdentifier TraceIdentifier => Identifier as SqlTraceIdentifier;

        /// <summary>
        /// What the trace records; connections of the traced client carry this object.
        /// </summary>
        public SniffMode SniffMode { get; private set; }

        public bool IsStarted => SniffMode != null;

        public Task StartTraceAsync()
        {
            SniffMode ??= new SniffMode();
            if (TraceIdentifier != null)
                m_queryResultSniffer?.Register(TraceIdentifier, SniffMode);
            return Task.CompletedTask;
        }

        public Task StopTraceAsync()
        {
            SniffMode = null;
            if (TraceIdentifier != null)
                m_queryResultSniffer?.Unregister(TraceIdentifier);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds the commands of the trace that ended since the last update to <see cref="QueryResults"/>; with a
        /// user name only those run as that user.
        /// </summary>
        public Task UpdateTraceAsync(string userName)
        {
            if (m_queryResultSniffer != null && TraceIdentifier != null)
                foreach (var query in m_queryResultSniffer.TakeQueries(TraceIdentifier).Where(q => string.IsNullOrEmpty(userName) || q.UserName == userName))
                    QueryResults[query.QueryNumber] = query;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the commands of <see cref="QueryResults"/> (with a user name only those run as that user) in the order of
        /// their numbers to the text file: a line of its number, start, server, database, user and duration (or error),
        /// its parameters, then its text.
        /// </summary>
        public void SaveTraceToFile(string filePath, string userName)
        {
            var text = new StringBuilder();
            foreach (var query in QueryResults.Values.Where(q => q != null && (string.IsNullOrEmpty(userName) || q.UserName == userName)).OrderBy(q => q.QueryNumber))
            {
                var duration = query.EndUtcTime.Year == 1 ? "-" : ((int)(query.EndUtcTime - query.BeginUtcTime).TotalMilliseconds) + " мс";
                text.AppendLine($"-- #{query.QueryNumber} {query.BeginUtcTime.ToLocalTime():dd.MM.yyyy HH:mm:ss.fff} {query.ServerName}/{query.DataBaseName} {query.UserName} {duration}");
                if (!string.IsNullOrEmpty(query.ErrorMessage))
                    text.AppendLine("-- ошибка: " + query.ErrorMessage);
                foreach (var parameter in query.ParameterValues ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<string, object>>())
                    text.AppendLine($"-- {parameter.Key} = {parameter.Value ?? "null"}");
                text.AppendLine(query.CommandText).AppendLine();
            }
            File.WriteAllText(filePath, text.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Writes the data the command read (its data set with its schema) to the XML file; a command whose data was not
        /// kept has none to write.
        /// </summary>
        public void SaveResultToXml(string filePath, SniffedQueryResult query)
        {
            if (query.ReturnedDataSet == null)
                throw new InvalidOperationException($"Запрос #{query.QueryNumber}: данные не сохранены в трассе");
            query.ReturnedDataSet.WriteXml(filePath, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Records the results of the commands too (or stops recording them).
        /// </summary>
        public Task ChangeResultsModeAsync(bool withResults)
        {
            if (SniffMode != null)
                SniffMode.WithResults = withResults;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Records the platform's own (hidden) commands too (or stops recording them).
        /// </summary>
        public Task ChangeHiddenModeAsync(bool showHidden)
        {
            if (SniffMode != null)
                SniffMode.ShowHidden = showHidden;
            return Task.CompletedTask;
        }
    }
}
