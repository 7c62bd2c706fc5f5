/*
 * Validates a posted object code and link list, wraps each link as a pair, and has a
 * draft-document model resolved on each call copy them into drafts, returning the model's result.
 */
using System.Linq;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    public class ServiceDocumentController : BaseController
    {
        private readonly ModelProvider<DraftDocumentModel> m_draftDocumentModelProvider;

        public ServiceDocumentController(
            ModelProvider<DraftDocumentModel> draftDocumentModelProvider,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor) : base(
            loggerFactory, userSessionAccessor)
        {
            m_draftDocumentModelProvider = draftDocumentModelProvider;
        }

        public async Task<object> BatchCopyToDraft([FromBody] ObjCodeLinkValuesRequestDto requestDto, System.Threading.CancellationToken cancellationToken)
        {
            // Checked before the body is read, so an invalid request never reaches the model.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var objectCode = requestDto.objCode;
            // Each pair holds the link first and null second, and an empty list yields an empty
            // array.
            var links = requestDto.links.Select(link => new[] { link, default(string) }).ToArray();

            var model = m_draftDocumentModelProvider.ResolveModel(DataSource, default, default, cancellationToken);
            // The second returned value is not used, and only the first goes back to the caller.
            var (result, nextLink) = await model.BatchCopyDocumentToDraftAsync(objectCode, links, cancellationToken).ConfigureAwait(false);

            return result;
        }
    }
}
