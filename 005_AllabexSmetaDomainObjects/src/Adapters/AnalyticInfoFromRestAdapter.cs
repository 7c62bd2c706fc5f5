/*
 * Loads analytic information for a date and account by calling one stored procedure, and returns
 * its result wrapped in a RelationalOutcome. The adapter keeps no state of its own between calls,
 * so each call stands alone.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class AnalyticInfoFromRestAdapter : BaseAdapter, IAsyncLoadingAdapter<AnalyticInfoFromRestIdentifier, RelationalOutcome>
    {

        public AnalyticInfoFromRestAdapter(IAdapterContext context) : base(context) 
        { 
        }

        public async Task<RelationalOutcome> LoadOutcomeAsync(AnalyticInfoFromRestIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // All five identifier fields go to the procedure unchanged as named parameters. The
            // returned DataSet is handed over as is, with no check of how many tables or rows it
            // holds.
            DataSet result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.ANALIT_INFO_FROM_REST", 1, cancellationToken,
                Param("dDATE", identifier.Date),
                Param("iACCOUNT", identifier.Account),
                Param("iANALIT_LINK", identifier.AnalyticLink),
                Param("cANALIT_CODE", identifier.AnalyticCode),
                Param("cGET_ANALIT_CODE", identifier.GetAnalyticCode)
                ).ConfigureAwait(continueOnCapturedContext: false);

            return new RelationalOutcome
            {
                Data = result
            };
        }
    }
}
