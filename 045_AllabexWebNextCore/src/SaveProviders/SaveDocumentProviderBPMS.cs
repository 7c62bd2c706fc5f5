/*
 * Forwards document save, control and finalize requests to a BPMS save adapter through a proxy,
 * wrapping each call in command arguments built from the current user session's data source. The
 * session is read once in the constructor and reused by all three methods. ControlDocument also
 * clears the identifier's object parameters when the adapter reports result 0 or 1, so the caller
 * sees that change on the identifier it passed in.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Utilities;
using Allabex.Core.DomainObjects.Adapters;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.SaveProviders
{
    public class SaveDocumentProviderBPMS : ISaveDocumentProvider
    { 
        private readonly IProxy<BPMSSaveDocumentAdapter> m_saveDocumentProxy;
        private readonly UserSession m_userSession;
        public SaveDocumentProviderBPMS(
            IUserSessionAccessor userSessionAccessor,
            IProxy<BPMSSaveDocumentAdapter> saveDocumentProxy
            )
        {
            m_saveDocumentProxy = saveDocumentProxy;
            // Captured at construction, so every call on this instance uses the data source of the
            // session that was current at that time.
            m_userSession = userSessionAccessor.UserSession;
        }

        public async Task<HtmlResult> SaveDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(m_userSession.DataSource);

            var response = await m_saveDocumentProxy.ExecuteAsync(a => a.SaveDocumentAsync(arguments, documentSaveIdentifier, cancellationToken), cancellationToken);

            return response;
        }

        public async Task<HtmlResult> ControlDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(m_userSession.DataSource);

            var response = await m_saveDocumentProxy.ExecuteAsync(a => a.ControlDocumentAsync(arguments, documentSaveIdentifier, cancellationToken), cancellationToken);

            // Results other than 0 and 1 leave the object parameters in place; the response is
            // returned unchanged either way.
            if (response.Result == 1 || response.Result == 0)
                documentSaveIdentifier.FilterData.ObjectParameters.Dictionary.Clear();

            return response;
        }

        public async Task<SaveResult> FinalizeSaving(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default(CancellationToken))
        {
            var arguments = new CommandArguments(m_userSession.DataSource);

            // Unlike the other two methods, the token is given only to the proxy call, not to the
            // adapter method.
            return await m_saveDocumentProxy.ExecuteAsync(a => a.FinalizeSavingAsync(arguments, documentSaveIdentifier), cancellationToken);
        }
    }
}
