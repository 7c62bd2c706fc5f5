/*
 * Runs one command that passes the integer first argument to the stored procedure
 * dbo.ChangeObjectHist, in the same shape as KaisToGknAdapter.SyncCome.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Extensions;

namespace Allabex.SMU.DomainObjects.Adapters.Edit.Smev
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ObjectInfoAdapter : CommandAdapter<ObjectInfoAdapter>
    {
        public EmptyResult SyncCome(CommandArguments arguments)
        {
            var LinkCome = arguments.GetArgument<int>(0);
            // The parameter is built under the name LinkCome and carries the same value read from
            // argument index 0.
            var parameter = DataProvider.CreateParameter(arguments, "LinkCome", LinkCome);
            DataProvider.ExecuteNonQuery(arguments, null, CommandType.StoredProcedure, "dbo.ChangeObjectHist", parameter);

            // No data flows back, and the procedure's effect is the only outcome.
            return EmptyResult.Result;
        }
    }
}
