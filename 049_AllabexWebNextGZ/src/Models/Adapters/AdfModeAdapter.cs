using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.WebNext.GZ.Models.Adapters;

/// <summary>
/// Rules of the auto-fill (ADF) mode of a document form: which fields a field's value fills, and the
/// stamp of the rules, which changes whenever they change.
/// </summary>
public class AdfModeAdapter : BaseAdapter
{
    public AdfModeAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// The stamp of the rules of the object for the correspondent.
    /// </summary>
    public async Task<string> GetAdfConfigStampAsync(string objCode, int corr, CancellationToken cancellationToken = default)
    {
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        var stamp = await ExecuteScalarAsync(connection, null, CommandType.StoredProcedure, "GZW_GET_ADF_CONFIG_STAMP", cancellationToken,
            Param("cObjCode", objCode), Param("nCorr", corr));
        return stamp?.ToString();
    }

    /// <summary>
    /// The rules of the object for the correspondent, one row per filled field.
    /// </summary>
    public async Task<DataSet> GetAdfConfigAsync(string objCode, int corr, CancellationToken cancellationToken = default)
    {
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        return await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "GZW_GET_ADF_CONFIG", 1, cancellationToken,
            Param("cObjCode", objCode), Param("nCorr", corr));
    }
}
