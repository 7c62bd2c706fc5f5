/*
 * Loads a user's news for a news identifier and wraps the returned data in a RelationalOutcome.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;

namespace Allabex.Smeta.DomainObjects.Adapters.News
{
    public partial class NewsAdapter
    {
        /// <summary>
        /// The news of the identifier's user: dbo.RI_NEWS_SELECT in the identifier's mode.
        /// </summary>
        public async Task<RelationalOutcome> LoadOutcomeAsync(OutcomeIdentifiers.News.NewsIdentifier identifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var result = await GetUserNewsAsync(identifier.UserLink, identifier.ClientType, identifier.CheckOperative, identifier.Mode, cancellationToken).ConfigureAwait(false);
            // Only the query result's Value is kept, as the outcome's Data.
            return new RelationalOutcome { Data = result.Value };
        }
    }
}
