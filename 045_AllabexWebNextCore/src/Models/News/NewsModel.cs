using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Results;
using Allabex.NewsService.Client;
using Allabex.NewsService.Common.Models;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// The news and events of the news service (121's client). The service is used when its client
    /// is registered, that is when the NewsService:Url setting is given. Kept in the web core, whose
    /// callers alone use it, as the client is a net10.0 library.
    /// </summary>
    public class NewsModel : BaseModel
    {
        private readonly INewsServiceClient m_newsServiceClient;

        public NewsModel(BaseModelDeps baseModelDeps, INewsServiceClient newsServiceClient = null) : base(baseModelDeps)
        {
            m_newsServiceClient = newsServiceClient;
        }

        /// <summary>
        /// Whether the news service is used.
        /// </summary>
        public Task<Result<bool>> IsUseNewsServiceAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new Result<bool>(m_newsServiceClient != null));
        }

        /// <summary>
        /// The news shown before sign-in.
        /// </summary>
        public async Task<Result<List<EventsModel>>> GetNonAuthNewsAsync(CancellationToken cancellationToken = default)
        {
            return new Result<List<EventsModel>>(await m_newsServiceClient.GetNonAuthNewsAsync(cancellationToken));
        }

        /// <summary>
        /// The events of the users of the profile.
        /// </summary>
        public async Task<ListResult<UserEventsModel>> GetNewsAsync(string profile, CancellationToken cancellationToken = default)
        {
            return new ListResult<UserEventsModel>(await m_newsServiceClient.GetNewsAsync(profile, cancellationToken));
        }
    }
}
