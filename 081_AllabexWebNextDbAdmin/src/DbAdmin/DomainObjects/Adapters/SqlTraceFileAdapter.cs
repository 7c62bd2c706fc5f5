using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.DbAdmin.DomainObjects.Adapters
{
    /// <summary>
    /// Server traces to a file (SQL Server: sys.traces, sp_trace_setstatus).
    /// </summary>
    public class SqlTraceFileAdapter : BaseAdapter
    {
        private const string DeleteQuery = @"declare @id int = (select top 1 id from sys.traces where path = @file or path = @file + '.trc' order by id desc);
if @id is not null
begin
    if (select status from sys.traces where id = @id) = 1
        exec sp_trace_setstatus @id, 0;
    exec sp_trace_setstatus @id, 2;
end";

        public SqlTraceFileAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Stops the trace writing to the file, if it runs, and removes it from the server.
        /// </summary>
        public async Task DeleteAsync(CommandArguments arguments, string tracingFile, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            await dbAccess.ExecuteNonQueryAsync(arguments.ConnectionSettings, null, CommandType.Text, DeleteQuery, cancellationToken,
                dbAccess.CreateParameter("@file", tracingFile)).ConfigureAwait(false);
        }
    }
}
