/*
 * Fetches the help topic text for an object code from a stored procedure and returns null when no
 * row comes back.
 */
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;

namespace Allabex.WebNext.GZ.Models.Adapters;

public class WtHelpTopicStorageAdapter : BaseDataAdapter
{
    public WtHelpTopicStorageAdapter(IAdapterContext context) : base(context)
    {
    }

    public async Task<string> GetHelpTopicContent(string objCode, CancellationToken token = default)
    {
        var table = await ExecuteDataTableAsync(CommandType.StoredProcedure, "dbo.wt_hts_get_help_topic", 1, token,
            Param("cObjCode", objCode));
        // Only the first row is read; the direct cast throws InvalidCastException if that row's
        // topic is DBNull.
        return table.Rows.Count > 0 ? (string)table.Rows[0]["topic"] : null;
    }
}
