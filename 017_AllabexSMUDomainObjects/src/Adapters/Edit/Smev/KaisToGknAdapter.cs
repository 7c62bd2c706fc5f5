/*
 * Runs one command that reads the first command argument as an integer and passes it to the stored
 * procedure dbo.KaisToGknSync as the parameter LinkCome.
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
    public class KaisToGknAdapter : CommandAdapter<KaisToGknAdapter>
    {
        public EmptyResult SyncCome(CommandArguments arguments)
        {
            // Only argument index 0 is read, and any further arguments are ignored.
            var LinkCome = arguments.GetArgument<int>(0);
            var parameter = DataProvider.CreateParameter(arguments, "LinkCome", LinkCome);
            DataProvider.ExecuteNonQuery(arguments, null, CommandType.StoredProcedure, "dbo.KaisToGknSync", parameter);

            // Nothing from the procedure is returned, and callers only get the shared
            // EmptyResult.Result.
            return EmptyResult.Result;
        }
    }
}
