/*
 * Saves a document by passing the current user's session, the save identifier and a
 * service-module-edit proxy to SMEInner.SaveExt. The control and finalize steps do no work and
 * return fixed results.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.SaveProviders
{
    public class SaveDocumentProviderSME : ISaveDocumentProvider
    {
        private readonly Allabex.DbClient.Interfaces.IProxy<Allabex.Core.DomainObjects.Adapters.ServiceModuleEditAdapter> m_serviceModuleEditProxy;
        private readonly UserSession m_userSession;

        public SaveDocumentProviderSME(
            Allabex.DbClient.Interfaces.IProxy<ServiceModuleEditAdapter> serviceModuleEditProxy,
            IUserSessionAccessor userSessionAccessor)
        {
            m_serviceModuleEditProxy = serviceModuleEditProxy;
            // The session is read once here, so every later save through this instance uses that
            // same session.
            m_userSession = userSessionAccessor.UserSession;
        }

        public async Task<HtmlResult> SaveDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken)
        {
            return await SMEInner.SaveExt(m_userSession, documentSaveIdentifier, m_serviceModuleEditProxy, cancellationToken);
        }

        public Task<HtmlResult> ControlDocument(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default)
        {
            // No check is done: this always returns empty HTML with zero.
            return Task.FromResult(new HtmlResult(string.Empty, 0));
        }

        public Task<SaveResult> FinalizeSaving(DocumentSaveIdentifier documentSaveIdentifier, CancellationToken cancellationToken = default)
        {
            // Nothing is finalized: this always returns a SaveResult built with false.
            return Task.FromResult(new SaveResult(false));
        }
    }
}
