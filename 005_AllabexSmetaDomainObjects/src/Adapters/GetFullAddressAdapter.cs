/*
 * Loads a full address for one link: LoadOutcome passes the identifier's Link as the LINK
 * parameter to the stored procedure dbo.X_FULL_ADR and returns the resulting DataSet wrapped in a
 * RelationalOutcome.
 */
using System.Data;
using System.Data.Common;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class GetFullAddressAdapter : BaseAdapter, ILoadingAdapter<RelationalOutcome, GetFullAddressIdentifier>
    {
        public GetFullAddressAdapter(IAdapterContext context)
            : base(context)
        {
        }

        public RelationalOutcome LoadOutcome(CommandArguments arguments, GetFullAddressIdentifier identifier)
        {
            var prms = new DbParameter[]
                {
                    GetDbAccess(arguments).CreateParameter(arguments, "LINK", identifier.Link)
                };
            // Casting null to DbConnection selects the ExecuteDataSet overload that takes a
            // connection; no connection is opened in this method.
            var ds = GetDbAccess(arguments).ExecuteDataSet(arguments, (DbConnection)null, CommandType.StoredProcedure, "dbo.X_FULL_ADR", 1, prms);
            return new RelationalOutcome { Data = ds };
        }
    }
}
