/*
 * Defines a private four-value LockMode enumeration inside the partial ListCacheAdapter, and
 * ListCacheAdapter2, whose two async methods each complete with a newly constructed
 * RelationalOutcome whatever their inputs.
 */
using Threading = System.Threading;
#nullable enable

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : Allabex.Core.DomainObjects.Adapters.BaseAdapter, Allabex.Core.DomainObjects.Caching.ICacheAdapter
    {
        /// <summary>
        /// Explicit values keep each member's number fixed at 0 to 3 even if members are reordered.
        /// </summary>
        private enum LockMode
        {
            Global = 0,
            Session = 1,
            SessionToGlobal = 2,
            DscToGlobal = 3,
        }
    }

    public class ListCacheAdapter2
    {
        public async Threading::Tasks.Task<Allabex.Core.Data.RelationalOutcome> Test(Allabex.Core.Data.CommandArguments arguments, string str, int n, Threading::CancellationToken cancellationToken)
        {
            return await Allabex.Utilities.TaskExtender.FromResult(new Allabex.Core.Data.RelationalOutcome());
        }

        public async Threading::Tasks.Task<Allabex.Core.Data.RelationalOutcome> Test2(string str, int n, Threading::CancellationToken cancellationToken)
        {
            // Task.FromResult yields an already completed task, so awaiting it returns
            // immediately.
            return await Threading::Tasks.Task.FromResult(new Allabex.Core.Data.RelationalOutcome());
        }
    }

}
