/*
 * Builds a report by running one of two stored procedures with a link and a result method, chosen
 * by the Is223 flag, and returns the resulting DataSet wrapped in a Result.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.WebNext.GZ.Models.Adapters;

public class SearchDocAdapter : BaseAdapter
{
    public SearchDocAdapter(IAdapterContext context) : base(context)
    {
    }
    
    /// <summary>
    /// Получение HTML отчета формирования SearchDoc
    /// </summary>
    public async Task<Result<DataSet>> SearchdocAsync(int Link, string ResultMethod, int Is223, 
        CancellationToken cancellationToken)
    {
        var parameters = new[]
        {
            Param("t_Link", Link),
            Param("t_ResultMethod", ResultMethod),
        };
        
        // Only 0 and 1 are accepted. Any other value throws ArgumentOutOfRangeException before the
        // database is touched; for example, 2 throws here.
        string sqLMethod = Is223 switch
        {
            0 => "GZW_GENERATE_SEARCH_DOC",
            1 => "GZW_GENERATE_SEARCH_DOC_223",
            _ => throw new ArgumentOutOfRangeException(nameof(Is223), Is223, null)
        };

        var reaDataSet =
            await ExecuteDataSetAsync(CommandType.StoredProcedure, sqLMethod, 3, cancellationToken,
                parameters);
        
        // The data set is wrapped unchanged, with no check for empty tables.
        var result = new Result<DataSet>(reaDataSet);

        return result;
    }
}
