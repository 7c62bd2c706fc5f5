using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.GZ.Dto.Request;

namespace Allabex.WebNext.GZ.Models.Adapters;

/// <summary>
/// Rules the validation service checks documents' files against, the document's fields data the
/// rules read, and the status each file got from its last check.
/// </summary>
public class GzDocumentValidationAdapter : BaseAdapter
{
    public GzDocumentValidationAdapter(IAdapterContext context) : base(context)
    {
    }

    /// <summary>
    /// The rule set (table 0) and its rules (table 1, columns type and rule_value).
    /// </summary>
    public async Task<DataSet> GetValidationRulesAsync(int nLink, CancellationToken cancellationToken = default)
    {
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        return await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, "GZW_GET_DOC_VALIDATION_RULES", 2, cancellationToken,
            Param("nLink", nLink));
    }

    /// <summary>
    /// The fields of the document as a JSON object, for the rules that check fields.
    /// </summary>
    public async Task<string> GetDocumentFieldsDataAsync(int docLink, string objCode, CancellationToken cancellationToken = default)
    {
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        var data = await ExecuteScalarAsync(connection, null, CommandType.StoredProcedure, "GZW_GET_DOC_VALIDATION_FIELDS", cancellationToken,
            Param("nDocLink", docLink), Param("cObjCode", objCode));
        return data?.ToString();
    }

    /// <summary>
    /// Keeps the status the file got from the check by the rule set.
    /// </summary>
    public async Task SetDocValidationStatusAsync(int fileLink, RuleValidationStatus status, int nLink, CancellationToken cancellationToken = default)
    {
        await using var connection = await GetOpenConnectionAsync(cancellationToken);
        await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "GZW_SET_DOC_VALIDATION_STATUS", cancellationToken,
            Param("nFileLink", fileLink), Param("nStatus", (int)status), Param("nLink", nLink));
    }
}
