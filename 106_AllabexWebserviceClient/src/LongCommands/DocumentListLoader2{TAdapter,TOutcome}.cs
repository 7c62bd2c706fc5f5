using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Webservice.Client.LongCommands
{
    /// <summary>
    /// Long command that loads a document list through the adapter TAdapter.
    /// </summary>
    public class DocumentListLoader2<TAdapter, TOutcome> : LongCommandHandler
        where TAdapter : class
        where TOutcome : DocumentListOutcome, new()
    {
        /// <summary>
        /// Whether a load with the arguments goes through the list cache: a load of the whole list
        /// does; a load of chosen records (links or values in the identifier the arguments carry)
        /// does not.
        /// </summary>
        public bool IsCached(CommandArguments arguments)
        {
            return !(arguments.Length > 0
                     && arguments[0] is DocumentListIdentifier identifier
                     && (identifier.Links?.Count > 0 || identifier.Values?.Count > 0 || identifier.IntLinks?.Count > 0));
        }
    }
}
