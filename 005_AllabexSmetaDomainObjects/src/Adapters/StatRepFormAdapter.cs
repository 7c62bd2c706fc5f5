/*
 * Fetches statistical report data as a DataSetResult from two stored procedures, each keyed by an
 * integer link taken from the first command argument. Each method opens a connection, runs its
 * procedure synchronously and wraps the returned DataSet.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Results;
using System.Data;
using System;
using System.Threading;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Outcomes;
using Allabex.Core.Identifiers;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class StatRepFormAdapter : BaseAdapter
    {
        public StatRepFormAdapter(IAdapterContext context) :
        base(context)
        { }

        public DataSetResult GetStatXml(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Convert.ToInt32 takes numbers or numeric strings; a null argument becomes 0 and a
            // non-numeric string throws FormatException.
            var link = Convert.ToInt32(arguments[0]);
            using (var connection = GetDbAccess(arguments).GetOpenConnection(arguments.ConnectionSettings, default(CancellationToken)))
            {
                // The procedure parameter here is named @iLink, while GetStatCalcXml passes @LINK,
                // so the two names are not interchangeable.
                return new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(arguments.ConnectionSettings, connection, CommandType.StoredProcedure, "dbo.[GET_STAT_XML]", 1,
                            GetDbAccess(arguments).CreateParameter("@iLink", link)));
            }
        }

        public DataSetResult GetStatCalcXml(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            var link = Convert.ToInt32(arguments[0]);
            using (var connection = GetDbAccess(arguments).GetOpenConnection(arguments.ConnectionSettings, default(CancellationToken)))
            {
                return new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(arguments.ConnectionSettings, connection, CommandType.StoredProcedure, "dbo.[REP_STAT_CALC_DATA]", 1,
                            GetDbAccess(arguments).CreateParameter("@LINK", link)));
            }
        }
    }

}
