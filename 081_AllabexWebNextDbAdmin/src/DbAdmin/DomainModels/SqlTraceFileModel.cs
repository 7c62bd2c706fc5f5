using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.DbAdmin.DomainObjects;
using Allabex.DbClient;

namespace Allabex.DbAdmin.DomainModels
{
    /// <summary>
    /// A trace of the server's statements to a file (SQL Server: sp_trace_create, sys.traces,
    /// fn_trace_gettable): finished RPC calls and batches with their text, login, session, duration,
    /// start time and database.
    /// </summary>
    public class SqlTraceFileModel : BaseModel
    {
        private const string StatusQuery = "select top 1 id, path from sys.traces where is_default = 0 and status = 1 order by id desc";

        private const string StartQuery = @"declare @id int, @maxsize bigint = 50, @on bit = 1, @e int, @c int;
declare @stop datetime = case when @minutes > 0 then dateadd(minute, @minutes, getdate()) end;
exec sp_trace_create @id output, 2, @file, @maxsize, @stop;
declare ev cursor local for select e.id, c.id from (values (10), (12)) e(id) cross join (values (1), (11), (12), (13), (14), (35)) c(id);
open ev;
fetch next from ev into @e, @c;
while @@fetch_status = 0
begin
    exec sp_trace_setevent @id, @e, @c, @on;
    fetch next from ev into @e, @c;
end
close ev;
deallocate ev;
exec sp_trace_setstatus @id, 1;
select @id;";

        private const string StopQuery = "exec sp_trace_setstatus @id, 0; exec sp_trace_setstatus @id, 2;";

        private const string ReadQuery = "select TextData, LoginName, SPID, Duration, StartTime, DatabaseName from fn_trace_gettable(@file, default)";

        private readonly DbAccessProvider m_dbAccessProvider;

        public SqlTraceFileModel(BaseModelDeps baseModelDeps, DbAccessProvider dbAccessProvider) : base(baseModelDeps)
        {
            m_dbAccessProvider = dbAccessProvider;
        }

        public new SqlTraceFileOutcome Outcome { get; set; }

        private DbAccess DbAccess => m_dbAccessProvider.ResolveDbAccess(DataSource.DataSourceType);

        /// <summary>
        /// The trace that runs on the server now (an empty outcome when none does).
        /// </summary>
        public async Task<SqlTraceFileOutcome> GetDataAsync(object progress = null, CancellationToken cancellationToken = default)
        {
            var table = await DbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, StatusQuery, cancellationToken).ConfigureAwait(false);
            Outcome = new SqlTraceFileOutcome();
            if (table.Rows.Count > 0)
            {
                Outcome.TraceId = Convert.ToInt32(table.Rows[0]["id"]);
                Outcome.TracingFile = Convert.ToString(table.Rows[0]["path"]);
            }
            return Outcome;
        }

        /// <summary>
        /// Starts the trace into the outcome's file for its tracing time (no limit when zero) and
        /// returns the outcome with the trace's id.
        /// </summary>
        public async Task<object> StartAsync(CancellationToken cancellationToken = default)
        {
            var id = await DbAccess.ExecuteScalarAsync(DataSource.ConnectionSettings, null, null, CommandType.Text, StartQuery, cancellationToken,
                DbAccess.CreateParameter("@file", Outcome.TracingFile),
                DbAccess.CreateParameter("@minutes", (int)Outcome.TracingTime.TotalMinutes)).ConfigureAwait(false);
            Outcome.TraceId = Convert.ToInt32(id);
            return Outcome;
        }

        /// <summary>
        /// Stops the outcome's trace and removes it from the server; the file stays.
        /// </summary>
        public async Task StopAsync(CancellationToken cancellationToken = default)
        {
            await DbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, null, CommandType.Text, StopQuery, cancellationToken,
                DbAccess.CreateParameter("@id", Outcome.TraceId)).ConfigureAwait(false);
            Outcome.TraceId = 0;
        }

        /// <summary>
        /// Packs the rows of the outcome's trace file as tab-separated text into a zip archive at the
        /// path; the result's message carries the archive's bytes in base64.
        /// </summary>
        public async Task<QueryResult> SaveFileAsync(string filePath, CancellationToken cancellationToken = default)
        {
            var table = await DbAccess.ExecuteDataTableAsync(DataSource.ConnectionSettings, null, CommandType.Text, ReadQuery, cancellationToken,
                DbAccess.CreateParameter("@file", Outcome.TracingFile)).ConfigureAwait(false);
            var text = new StringBuilder();
            foreach (DataRow row in table.Rows)
                text.AppendLine(string.Join("\t", row.ItemArray));

            using (var archive = ZipFile.Open(filePath, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry(Path.GetFileNameWithoutExtension(Outcome.TracingFile) + ".txt").Open(), Encoding.UTF8))
                await writer.WriteAsync(text.ToString()).ConfigureAwait(false);

            return new QueryResult { Message = Convert.ToBase64String(await File.ReadAllBytesAsync(filePath, cancellationToken).ConfigureAwait(false)) };
        }
    }
}
