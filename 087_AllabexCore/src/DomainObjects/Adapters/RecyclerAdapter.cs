using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The recycle bin of documents: restores deleted documents (dbo.recycler_restore) or removes them
    /// for good (dbo.recycler_remove); the page of the result tells of each document on a line.
    /// </summary>
    public class RecyclerAdapter : BaseAdapter
    {
        public RecyclerAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// Restores the documents, each given as its object code and link (or its link alone).
        /// </summary>
        public Task<HtmlResult> RestoreDocumentsAsync(CommandArguments arguments, List<string[]> values, CancellationToken cancellationToken = default)
        {
            return RunAsync(arguments, "dbo.recycler_restore", values, cancellationToken);
        }

        /// <summary>
        /// Removes the documents for good, given as for <see cref="RestoreDocumentsAsync"/>.
        /// </summary>
        public Task<HtmlResult> RemoveDocumentsAsync(CommandArguments arguments, List<string[]> values, CancellationToken cancellationToken = default)
        {
            return RunAsync(arguments, "dbo.recycler_remove", values, cancellationToken);
        }

        /// <summary>
        /// Runs the procedure for each document; the result is 0 when each went well, else the first
        /// failed one's.
        /// </summary>
        private async Task<HtmlResult> RunAsync(CommandArguments arguments, string procedure, List<string[]> values, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);
            var result = new HtmlResult { HtmlBody = string.Empty };
            foreach (var value in values ?? new List<string[]>())
            {
                var objCode = value.Length > 1 ? value[0] : null;
                var link = value.Last();
                var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, procedure, cancellationToken,
                    dbAccess.CreateParameter("cObjCode", objCode), dbAccess.CreateParameter("cLink", link)).ConfigureAwait(false);
                var row = table.Rows[0];
                var code = System.Convert.ToInt32(row["result"]);
                if (result.Result == 0)
                    result.Result = code;
                result.HtmlBody += "<p>" + WebUtility.HtmlEncode(row["message"].ToString()) + "</p>";
            }
            return result;
        }
    }
}
