/*
 * Helpers for service modules that work through a document's proxy. One loads an edit outcome
 * after preparing its identifier from the list's checked rows and the document's settings. The
 * other saves through the service module adapter with all scripts enabled. Both build command
 * arguments from the user session just before the proxy call.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Json.Utils.Extensions;
using Allabex.WebNext.Core.List;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// Необходимо указывать в случае, если ServiceModule использует проксю документа (dataProxy.Host = documentObjectCode)
    /// </summary>
    public abstract class SMEInner
    {
        public static async Task<TOutcome> ServiceModuleBase<TAdapter, TIdentifier, TOutcome>(ListProvider<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listProvider,
            IProxy<TAdapter> documentEditAdapter,
            UserSession userSession,
            TIdentifier identifier, string? cacheList,
            CheckedOptions? addParams,
            CancellationToken cancellationToken = default)
            where TAdapter : DocumentEditAdapter<TIdentifier, TOutcome>
            where TIdentifier : DocumentEditIdentifier
            where TOutcome : DocumentEditOutcome, new()
        {
            // The identifier must carry the checked rows, key fields and table aliases before
            // LoadOutcomeAsync runs, which is why these steps come before the proxy call.
            await CheckedUtils<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome>.SetCheckedIdentifier(listProvider, identifier, cacheList, addParams, cancellationToken);
            var documentSettings = await listProvider.GetSettingsAsync(identifier.ObjectCode, cancellationToken);
            // When the settings have no object aliases, both KeyFields and TableAliases become
            // null, replacing any values the caller set.
            identifier.KeyFields = documentSettings.ObjectAliases?.GetKeyFields();
            identifier.TableAliases = documentSettings.ObjectAliases?.GetTableAliases();
            var arguments = userSession.CreateCommandArguments();
            // Settings are looked up by the identifier's ObjectCode, so that code must be set
            // before this method is called.
            return await documentEditAdapter.ExecuteAsync(a => a.LoadOutcomeAsync(arguments, identifier, cancellationToken), cancellationToken);
        }

        public static async Task<HtmlResult> SaveExt(UserSession userSession,
            DocumentSaveIdentifier documentSaveIdentifier,
            IProxy<ServiceModuleEditAdapter> serviceModuleProxy,
            CancellationToken cancellationToken)
        {
            // Forces all scripts on, overriding the caller's value, before the save request is
            // sent.
            documentSaveIdentifier.UseAllScripts = true;
            var arguments = userSession.CreateCommandArguments();
            return await serviceModuleProxy.ExecuteAsync(a => a.ServiceModuleSaveAsync(arguments, documentSaveIdentifier, cancellationToken), cancellationToken);
        }
    }
}
